/*
 * Static helpers used by the workflow activities. They bind runtime arguments into activity
 * metadata and turn a delimited text file into an XElement tree with GenericParser. They also map
 * encoding names to Encoding objects, list and delete files and folders, and locate objects in a
 * CYVIVEX environment by GUID, by property values or through a proxy manager. The methods hold no
 * state and can be called in any order; only the CSV conversion shares the private constants. The
 * two delete helpers report failure through their return value and log exceptions instead of
 * throwing.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Text;
using System.IO;
using GenericParsing;
using System.Xml.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Interface;

namespace CYVIVEX.WorkflowBase
{
    public static class Utilities
    {
        /// <summary>
        /// Adds a runtime argument to an activity's metadata, bound to the activity's argument
        /// property, so Get and Set on that property reach the value of the running instance.
        /// </summary>
        internal static void AddBoundArgument(NativeActivityMetadata metadata, Argument binding, string name, Type type, ArgumentDirection direction)
        {
            RuntimeArgument argument = new RuntimeArgument(name, type, direction);
            metadata.Bind(binding, argument);
            metadata.AddArgument(argument);
        }

        #region CSVtoXML Support
        /// <summary>
        /// Element names used when the caller passes a null or empty row or column name; the column
        /// name also gets the column index appended.
        /// </summary>
        private const string COLUMN_NAME = "Column";
        private const string ROW_NAME = "Row";
        private const int DEFAULT_BUFFER_SIZE = 100000;

        /// <summary>
        /// Builds one element named rootName, holding one child per record with one grandchild per
        /// field, all in memory. For example, with separator ';', no header and empty rowName and
        /// columnName, the line a;b becomes
        /// &lt;Row&gt;&lt;Column0&gt;a&lt;/Column0&gt;&lt;Column1&gt;b&lt;/Column1&gt;&lt;/Row&gt;.
        /// A null enc lets the parser use its own default encoding, and the parser is disposed in
        /// finally even when reading throws.
        /// </summary>
        public static XElement GetXElementFromCSV(string file, string rootName, string rowName, string columnName, char separator, bool firstLineIsHeader, Encoding enc = null, int maxBufferSize = DEFAULT_BUFFER_SIZE)
        {
            GenericParser parser = enc != null ? new GenericParser(file, enc) : new GenericParser(file);
            try
            {
                parser.FirstRowHasHeader = firstLineIsHeader;
                parser.ColumnDelimiter = separator;
                // Double quotes delimit fields, so a quoted field may contain the separator.
                parser.TextQualifier = '\"';
                parser.MaxBufferSize = maxBufferSize;

                String colPrefix = String.IsNullOrEmpty(columnName)? COLUMN_NAME : columnName;
                String rowPrefix = String.IsNullOrEmpty(rowName) ? ROW_NAME : rowName;

                var result = new XElement(rootName);

                while (parser.Read())
                {
                    var row = new XElement(rowPrefix);
                    for (int i = 0; i < parser.ColumnCount; i++)
                    {
                        // With a header row, each column's header text becomes its element name,
                        // and a column whose header is empty falls back to prefix plus index. A
                        // header that is not a valid XML name, such as one containing a space,
                        // makes the XElement constructor throw.
                        String key = String.Format("{0}{1}", colPrefix, i);
                        if (firstLineIsHeader && !String.IsNullOrEmpty(parser.GetColumnName(i)))
                        {
                            key = parser.GetColumnName(i);
                        }
                        row.Add(new XElement(key, parser[i]));
                    }
                    result.Add(row);
                }

                return result;
            }
            finally
            {
                parser.Dispose();
            }
        }
        #endregion

        #region FilePath/File Encoding utilities (Deprecated code)

        /// <summary>
        /// Matches a fixed set of aliases case-insensitively, e.g. "ucs2l" gives Encoding.Unicode
        /// and "ANSI" gives Encoding.Default. Any other name goes to Encoding.GetEncoding, so
        /// "utf-8" also resolves. Null, blank or unrecognised names all end as UTF-8, so the result
        /// is never null.
        /// </summary>
        public static Encoding EvaluateEncoding(string evalEnc)
        {
            Encoding enc = null;
            if (!string.IsNullOrWhiteSpace(evalEnc))
            {
                if (evalEnc.ToUpper().Equals("ANSI"))
                {
                    enc = Encoding.Default;
                }
                else if (evalEnc.ToUpper().Equals("UTF16B") || evalEnc.ToUpper().Equals("UCS-2B"))
                {
                    enc = Encoding.BigEndianUnicode;
                }
                else if (evalEnc.ToUpper().Equals("UTF16") || evalEnc.ToUpper().Equals("UTF16L") ||
                    evalEnc.ToUpper().Equals("UCS2") || evalEnc.ToUpper().Equals("UCS2L"))
                {
                    enc = Encoding.Unicode;
                }
                else if (evalEnc.ToUpper().Equals("UTF7"))
                {
                    enc = Encoding.UTF7;
                }
                else if (evalEnc.ToUpper().Equals("UTF32"))
                {
                    enc = Encoding.UTF32;
                }
                else if (evalEnc.ToUpper().Equals("UTF8"))
                {
                    enc = Encoding.UTF8;
                }
                else
                {
                    try
                    {
                        // GetEncoding throws for names it does not know; the catch turns that into
                        // null so the UTF-8 fallback below applies.
                        enc = Encoding.GetEncoding(evalEnc);
                    }
                    catch
                    {
                        enc = null;
                    }
                }
            }
            if (enc == null)
            {
                enc = Encoding.UTF8;
            }
            return enc;
        }

        /// <summary>
        /// Returns the full paths of files matching filter ("*" when empty) whose creation and
        /// last-write times are both at or after the given local-time thresholds; pass
        /// DateTime.MinValue to ignore one. A missing directory gives an empty list. When fileInfo
        /// is given, the same files are appended to it in the same order, without clearing it
        /// first.
        /// </summary>
        public static List<string> ReadFilesFromDirectory(string dirPath, string filter,
            DateTime creationTime, DateTime lastWriteTime, List<FileInfo> fileInfo = null,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            var result = new List<string>();

            if (Directory.Exists(dirPath))
            {
                var dirInfo = new DirectoryInfo(dirPath);
                FileInfo[] allFiles;

                var files = string.IsNullOrEmpty(filter) ? "*" : filter;

                allFiles = dirInfo.GetFiles(files, searchOption);

                if (allFiles != null && allFiles.Length != 0)
                {
                    foreach (var fi in allFiles)
                    {
                        if (fi.CreationTime >= creationTime && fi.LastWriteTime >= lastWriteTime)
                        {
                            result.Add(fi.FullName);
                            if (fileInfo != null)
                            {
                                fileInfo.Add(fi);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the name is non-blank, the file exists, is not read-only and was deleted.
        /// A missing or read-only file gives false, and any exception is logged through
        /// CYVIVEXKernel.LogWorkflowOutput and turned into false.
        /// </summary>
        public static bool TryDeleteFile(string fileName)
        {
            bool result = false;
            try
            {
                if (!String.IsNullOrWhiteSpace(fileName))
                {
                    if (File.Exists(fileName))
                    {
                        FileInfo fi = new FileInfo(fileName);
                        if (!fi.IsReadOnly)
                        {
                            File.Delete(fileName);
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogWorkflowOutput(-1, ex.Message, null, "TryDeleteFile");
                result = false;
            }
            return result;
        }

        public static bool TryDeleteDirectory(string dirName)
        {
            bool result = false;
            try
            {
                if (!String.IsNullOrWhiteSpace(dirName))
                {
                    if (Directory.Exists(dirName))
                    {
                        DirectoryInfo di = new DirectoryInfo(dirName);

                        // Only an empty directory, with no files and no subdirectories, is
                        // deleted; otherwise the method returns false and leaves it in place.
                        if (di.GetFiles().Length == 0 && di.GetDirectories().Length == 0)
                        {
                            Directory.Delete(dirName);
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogWorkflowOutput(-1, ex.Message, null, "TryDeleteDirectory");
                result = false;
            }
            return result;
        }
        #endregion

        #region CYVIVEX Operations
        /// <summary>
        /// A null object or empty property name returns false with value set to default(T) and
        /// skips the lookup. Otherwise the result comes from the object's TryGetValue for that
        /// index.
        /// </summary>
        public static bool GetPropertyValue<T>(BaseClass cyvivexObject, string propertyName, int index, out T value)
        {
            bool result = false;
            value = default(T);
            if (cyvivexObject != null && !String.IsNullOrEmpty(propertyName))
            {
                result = cyvivexObject.TryGetValue(propertyName, index, out value);
            }
            return result;
        }

        /// <summary>
        /// cyvivexObject only supplies the environment to search. The id must parse as a GUID and
        /// the found object must be a T; otherwise the result is false and value stays default(T).
        /// </summary>
        public static bool GetObjectByID<T>(BaseClass cyvivexObject, String id, out T value)
        {
            Object uo = null;
            value = default(T);
            bool result = false;

            if (cyvivexObject != null)
            {
                Guid uid;
                if (Guid.TryParse(id, out uid))
                {
                    uo = FindObjectByUID(cyvivexObject.Environment, uid);

                    if (uo != null && uo is T)
                    {
                        value = (T)uo;
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null or empty GUID returns null without touching the data factory. System objects are
        /// looked up first, so a content object is only tried when no system object has that GUID.
        /// </summary>
        private static Object FindObjectByUID(CYVIVEXEnvironment environment, Guid? id)
        {
            if (!id.HasValue || id.Value == Guid.Empty)
            {
                return null;
            }

            Object result = null;

            // Try to load CYVIVEXObject
            result = environment.CYVIVEXDataFactory().SystemObject(id.Value);

            // Try to load ContentObject
            if (result == null)
            {
                result = environment.CYVIVEXDataFactory().ContentObject(id.Value);
            }

            return result;
        }

        /// <summary>
        /// Builds a temporary query over filterClass with one Like criterion per dictionary entry,
        /// using the key as property name and the value as pattern, then evaluates it. An empty
        /// dictionary adds no criteria. filterClass must not be null, since its environment is read
        /// first.
        /// </summary>
        public static CYVIVEXClassList<BaseClass> GetObjectsByPropertyValues(IDictionary<string, object> filterItems, MetaClass filterClass)
        {
            CYVIVEXClassList<BaseClass> result = null;

            Query query = Query.CreateTemporaryInstance(filterClass.Environment, filterClass);

            foreach (KeyValuePair<string, object> item in filterItems)
            {
                query.AddSearchCriterion(item.Key, -1, item.Value, QuerySearchItemOperator.Like, true);
            }

            result = query.Evaluate();

            return result;
        }

        /// <summary>
        /// cyvivexObject must not be null; its environment supplies the manager.
        /// </summary>
        public static bool TryGetProxyManager(BaseClass cyvivexObject, out ProxyManager pxManager)
        {
            pxManager = cyvivexObject.Environment.GetProxyManager();
            return pxManager != null;
        }

        /// <summary>
        /// A non-null singleProxy wins and is returned in a new one-element list. Otherwise the
        /// caller's proxies list itself is returned, null included, so changes to the result change
        /// that list.
        /// </summary>
        public static List<Proxy> PrepareProxyList(Proxy singleProxy, List<Proxy> proxies)
        {
            List<Proxy> list;
            if (singleProxy != null)
            {
                list = new List<Proxy>();
                list.Add(singleProxy);
            }
            else
            {
                list = proxies;
            }
            return list;
        }
        #endregion
    }
}
