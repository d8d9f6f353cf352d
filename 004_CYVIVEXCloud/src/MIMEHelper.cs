/*
 * Resolves a file name to a MIME type string by its last extension, using a static table that maps
 * each type to the extensions it covers. GetMIMEType takes the text after the final dot and
 * lowercases it. It then scans the table for the first entry whose list contains that text and
 * returns that entry's type. A name with no dot, an extension found in no list, or any exception
 * during the lookup all give null, so callers must handle null rather than expect a default type.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Cloud
{
    public static class MIMEHelper
    {
        /// <summary>
        /// Traced example: in "Report.Final.PDF", LastIndexOf finds the final dot, giving ".PDF"
        /// and then "pdf", which matches the "application/pdf" entry. For "backup.tar.gz" only "gz"
        /// is looked up, so the result is "application/gzip", not the tar type. Each call walks the
        /// table from the start, so its cost grows with the number of entries.
        /// </summary>
        public static string GetMIMEType(string filename)
        {
            // The empty catch turns every exception into a null result; a null filename, for
            // instance, throws on the Contains call and ends at the final return null instead of
            // reaching the caller.
            try
            {
                // Names without any dot, such as "README", skip the lookup entirely and return
                // null.
                if (filename.Contains('.'))
                {
                    // The substring keeps the dot, so it is never empty; a trailing dot as in
                    // "name." yields just ".", which becomes an empty extension after the trim
                    // below.
                    var extension = filename.Substring(filename.LastIndexOf('.'));
                    if (!string.IsNullOrWhiteSpace(extension))
                    {
                        // TrimStart strips every leading dot and ToLower folds case, so
                        // "PHOTO.JPG" becomes "jpg" and matches the "image/jpeg" entry; every
                        // extension in the table is lowercase, so input in any case resolves the
                        // same way.
                        extension = extension.TrimStart('.').ToLower();
                        // Several extensions appear under more than one type ("bin", "js", "xml",
                        // "rtf", "wrl", "mif", "me", "troff"). The first matching entry in
                        // dictionary enumeration order wins, so reordering entries can change
                        // results; "js" currently resolves to "application/javascript". An empty
                        // extension matches no entry, and the default pair then gives a null key.
                        var mime = sMIMETypedict.FirstOrDefault(m => null != m.Value && 0 != m.Value.Length && m.Value.Contains(extension)).Key;
                        return mime;
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Keyed by MIME type with extension lists as values, the reverse of the lookup direction,
        /// which is why GetMIMEType scans instead of indexing. Keys must stay unique: a duplicate
        /// key makes the collection initializer throw when the class is first initialized, which
        /// breaks every call to GetMIMEType. Extensions must be lowercase and written without the
        /// leading dot to be found.
        /// </summary>
        static  Dictionary<string, string[]> sMIMETypedict = new Dictionary<string, string[]>
        {
            {"application/acad", new string[]{"dwg"}},
            {"application/astound", new string[]{"asd", "asn"}},
            {"application/dsptype", new string[]{"tsp"}},
            {"application/dxf", new string[]{"dxf"}},
            {"application/futuresplash", new string[]{"spl"}},
            {"application/gzip", new string[]{"gz"}},
            {"application/javascript", new string[]{"js"}},
            {"application/json", new string[]{"json"}},
            {"application/listenup", new string[]{"ptlk"}},
            {"application/mac-binhex40", new string[]{"hqx"}},
            {"application/mbedlet", new string[]{"mbd"}},
            {"application/mif", new string[]{"mif"}},
            {"application/msexcel", new string[]{"xls", "xla"}},
            {"application/mshelp", new string[]{"hlp", "chm"}},
            {"application/mspowerpoint", new string[]{"ppt", "ppz", "pps", "pot"}},
            {"application/msword", new string[]{"doc", "dot"}},
            {"application/octet-stream", new string[]{"bin", "exe", "com", "dll", "class"}},
            {"application/oda", new string[]{"oda"}},
            {"application/pdf", new string[]{"pdf"}},
            {"application/postscript", new string[]{"ai", "eps", "ps"}},
            {"application/rtc", new string[]{"rtc"}},
            {"application/rtf", new string[]{"rtf"}},
            {"application/studiom", new string[]{"smp"}},
            {"application/toolbook", new string[]{"tbk"}},
            {"application/vocaltec-media-desc", new string[]{"vmd"}},
            {"application/vocaltec-media-file", new string[]{"vmf"}},
            {"application/xhtml+xml", new string[]{"xhtml"}},
            {"application/xml", new string[]{"xml"}},
            {"application/x-bcpio", new string[]{"bcpio"}},
            {"application/x-compress", new string[]{"z"}},
            {"application/x-cpio", new string[]{"cpio"}},
            {"application/x-csh", new string[]{"csh"}},
            {"application/x-director", new string[]{"dcr", "dir", "dxr"}},
            {"application/x-dvi", new string[]{"dvi"}},
            {"application/x-envoy", new string[]{"evy"}},
            {"application/x-gtar", new string[]{"gtar"}},
            {"application/x-hdf", new string[]{"hdf"}},
            {"application/x-httpd-php", new string[]{"php", "phtml"}},
            {"application/x-latex", new string[]{"latex"}},
            {"application/x-macbinary", new string[]{"bin"}},
            {"application/x-mif", new string[]{"mif"}},
            {"application/x-netcdf", new string[]{"nc", "cdf"}},
            {"application/x-nschat", new string[]{"nsc"}},
            {"application/x-sh", new string[]{"sh"}},
            {"application/x-shar", new string[]{"shar"}},
            {"application/x-shockwave-flash", new string[]{"swf", "cab"}},
            {"application/x-sprite", new string[]{"spr", "sprite"}},
            {"application/x-stuffit", new string[]{"sit"}},
            {"application/x-supercard", new string[]{"sca"}},
            {"application/x-sv4cpio", new string[]{"sv4cpio"}},
            {"application/x-sv4crc", new string[]{"sv4crc"}},
            {"application/x-tar", new string[]{"tar"}},
            {"application/x-tcl", new string[]{"tcl"}},
            {"application/x-tex", new string[]{"tex"}},
            {"application/x-texinfo", new string[]{"texinfo", "texi"}},
            {"application/x-troff", new string[]{"t", "tr", "roff"}},
            {"application/x-troff-man", new string[]{"man", "troff"}},
            {"application/x-troff-me", new string[]{"me", "troff"}},
            {"application/x-troff-ms", new string[]{"me", "troff"}},
            {"application/x-ustar", new string[]{"ustar"}},
            {"application/x-wais-source", new string[]{"src"}},
            {"application/zip", new string[]{"zip"}},
            {"audio/basic", new string[]{"au", "snd"}},
            {"audio/echospeech", new string[]{"es"}},
            {"audio/tsplayer", new string[]{"tsi"}},
            {"audio/voxware", new string[]{"vox"}},
            {"audio/x-aiff", new string[]{"aif", "aiff", "aifc"}},
            {"audio/x-dspeeh", new string[]{"dus", "cht"}},
            {"audio/x-midi", new string[]{"mid", "midi"}},
            {"audio/x-mpeg", new string[]{"mp2"}},
            {"audio/x-pn-realaudio", new string[]{"ram", "ra"}},
            {"audio/x-pn-realaudio-plugin", new string[]{"rpm"}},
            {"audio/x-qt-stream", new string[]{"stream"}},
            {"audio/x-wav", new string[]{"wav"}},
            {"drawing/x-dwf", new string[]{"dwf"}},
            {"image/cis-cod", new string[]{"cod"}},
            {"image/cmu-raster", new string[]{"ras"}},
            {"image/fif", new string[]{"fif"}},
            {"image/gif", new string[]{"gif"}},
            {"image/ief", new string[]{"ief"}},
            {"image/jpeg", new string[]{"jpeg", "jpg", "jpe"}},
            {"image/png", new string[]{"png"}},
            {"image/tiff", new string[]{"tiff", "tif"}},
            {"image/vasa", new string[]{"mcf"}},
            {"image/vnd.wap.wbmp", new string[]{"wbmp"}},
            {"image/x-freehand", new string[]{"fh4", "fh5", "fhc"}},
            {"image/x-icon", new string[]{"ico"}},
            {"image/x-portable-anymap", new string[]{"pnm"}},
            {"image/x-portable-bitmap", new string[]{"pbm"}},
            {"image/x-portable-graymap", new string[]{"pgm"}},
            {"image/x-portable-pixmap", new string[]{"ppm"}},
            {"image/x-rgb", new string[]{"rgb"}},
            {"image/x-windowdump", new string[]{"xwd"}},
            {"image/x-xbitmap", new string[]{"xbm"}},
            {"image/x-xpixmap", new string[]{"xpm"}},
            {"model/vrml", new string[]{"wrl"}},
            {"text/comma-separated-values", new string[]{"csv"}},
            {"text/css", new string[]{"css"}},
            {"text/html", new string[]{"htm", "html", "shtml"}},
            {"text/javascript", new string[]{"js"}},
            {"text/plain", new string[]{"txt"}},
            {"text/richtext", new string[]{"rtx"}},
            {"text/rtf", new string[]{"rtf"}},
            {"text/tab-separated-values", new string[]{"tsv"}},
            {"text/vnd.wap.wml", new string[]{"wml"}},
            {"application/vnd.wap.wmlc", new string[]{"wmlc"}},
            {"text/vnd.wap.wmlscript", new string[]{"wmls"}},
            {"application/vnd.wap.wmlscriptc", new string[]{"wmlsc"}},
            {"text/xml", new string[]{"xml"}},
            {"text/x-setext", new string[]{"etx"}},
            {"text/x-sgml", new string[]{"sgm", "sgml"}},
            {"text/x-speech", new string[]{"talk", "spc"}},
            {"video/mpeg", new string[]{"mpeg", "mpg", "mpe"}},
            {"video/quicktime", new string[]{"qt", "mov"}},
            {"video/vnd.vivo", new string[]{"viv", "vivo"}},
            {"video/x-msvideo", new string[]{"avi"}},
            {"video/x-sgi-movie", new string[]{"movie"}},
            {"workbook/formulaone", new string[]{"vts", "vtts"}},
            {"x-world/x-3dmf", new string[]{"3dmf", "3dm", "qd3d", "qd3"}},
            {"x-world/x-vrml", new string[]{"wrl"}}
        };
    }
}
