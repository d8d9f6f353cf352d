/*
 * Resolves and manages the folder layout for one database. Server folders sit under a configurable
 * root: binaries, documents, templates, reports, backups, and temporary files with import and
 * export subfolders. Per-user local folders sit under the local application data folder and are
 * split per database name. GetDocumentPath is the single place that maps each DocumentTypes value
 * to a folder, and every path property goes through it. Server folders are created in the
 * constructor, and local folders are created lazily on the first read of LocalUserDataPath. On top
 * of this sit helpers for copying versioned assemblies and their symbols, MD5 comparison,
 * version-prefix parsing, and stream and Base64 transfer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel
{
    public class FileSystem : IFileSystem
    {
        #region Consts


        protected const string COMPANY_NAME = "Fentalin";
        /// <summary>
        /// Appended below the local application data folder by GetUserDataPath; being relative, it
        /// is nested by Path.Combine rather than replacing that root.
        /// </summary>
        protected const string TARGET_PATH_PREFIX = @"Fentalin\CYVIVEX\CUSTOM";

        /// <summary>
        /// These six name subfolders of the server root, not file extensions; GetDocumentPath
        /// combines them with ServerRootPath.
        /// </summary>
        protected const string SERVER_BINARY_EXTENSION = "bin";
        protected const string SERVER_DOCUMENT_EXTENSION = "doc";
        protected const string SERVER_TEMPLATE_EXTENSION = "tpl";
        protected const string SERVER_REPORT_EXTENSION = "rep";
        protected const string SERVER_TEMPORARY_EXTENSION = "tmp";
        protected const string SERVER_BACKUP_EXTENSION = "bak";

        /// <summary>
        /// These name subfolders of the per-database local folder. The empty value makes
        /// LocalBinaries resolve to the database folder itself, since Path.Combine skips an empty
        /// last part.
        /// </summary>
        protected const string LOCAL_BINARY_EXTENSION = "";
        protected const string LOCAL_BINARY_COPY_EXTENSION = "COPY";
        protected const string LOCAL_COMPILE_EXTENSION = "COMPILE";
        protected const string LOCAL_VERSIONS_EXTENSION = "CUSTOM";
        protected const string LOCAL_PLUGIN_FOLDER_EXTENSION = "PLUGIN";
        protected const string LOCAL_TEMP_FOLDER_EXTENSION = "TEMP";
        protected const string LOCAL_DEBUG_EXTENSION = "DEBUG";
        
        /// <summary>
        /// Appended to DatabaseName to form the assembly short names, e.g. a database "Sales" gives
        /// "Sales.CUSTOM.dll" and "Sales.CUSTOM.UI.dll".
        /// </summary>
        protected const string CUSTOMIZING_SUFFIX = ".CUSTOM.dll";
        protected const string CUSTOMIZING_UI_SUFFIX = ".CUSTOM.UI.dll";

        protected const string DOMAIN_INTERFACE_FOLDER = "Interfaces";
        protected const string DOMAIN_INJECTION_FOLDER = "Injection";

        /// <summary>
        /// Used by CopySymbolsAndSourceFiles to derive the symbol file path from an assembly path.
        /// </summary>
        protected const string DLL = ".dll";
        protected const string PDB = ".pdb";
        /// <summary>
        /// Subfolders of the temporary server folder, used for ImportDocuments and ExportDocuments.
        /// </summary>
        protected const string SERVER_IMP_DOC_EXTENSION = "imp";
        protected const string SERVER_EXP_DOC_EXTENSION = "exp";
        #endregion

        #region Members

        protected string m_serverRoot;
        /// <summary>
        /// Null until LocalUserDataPath is first read; that read fills it and creates the local
        /// folders once.
        /// </summary>
        protected string m_localUserDataPath;
        protected string m_databaseName;

        #endregion

        #region Constructors

        public FileSystem(string serverRoot, string databaseName)
        {
            m_serverRoot = serverRoot;
            m_localUserDataPath = null;
            m_databaseName = databaseName;
            // CheckServerDirectories is virtual and runs here, so an override executes before a
            // derived class's constructor body has set that class's own fields.
            CheckServerDirectories();
        }

        #endregion

        #region Overrided

        /// <summary>
        /// Every folder CheckServerDirectories tries to create; each entry comes from
        /// GetDocumentPath and so ends with a backslash. Only server types appear here, so reading
        /// this does not trigger the lazy local setup.
        /// </summary>
        protected virtual string[] ServerPaths
        {
            get
            {
                var list = new List<string>() {
                    CustomizingPath,
                    DocumentPath,
                    TemplatePath,
                    ReportPath,
                    TempFilePath,
                    BackupPath,
                    TempImportPath,
                    TempExportPath,
                };
                return list.ToArray();
            }
        }

        /// <summary>
        /// Read by CheckLocalDirectories. Its first entry reads LocalUserDataPath, whose field is
        /// already set by then, so no second lazy initialization starts.
        /// </summary>
        protected virtual string[] LocalPaths
        {
            get
            {
                var list = new List<string>() {
                    LocalUserDataPath,
                    LocalCustomizingPath,
                    LocalBinaryCopyPath,
                    LocalCompilePath,
                    LocalVersionsPath,
                    LocalInjectionPath,
                    LocalTemporaryPath,
                    LocalDebugPath
                };
                return list.ToArray();
            }
        }

        public virtual FileSystemTypes Type { get { return FileSystemTypes.UNC; } }

        /// <summary>
        /// Creates only absolute paths: UNC ("\\server\..."), drive-rooted ("C:\...") or rooted on this
        /// machine (e.g. "/var/lib/..."), and skips anything else. The first exception ends the loop and is
        /// only logged, so any later folders stay uncreated.
        /// </summary>
        internal virtual void CheckServerDirectories()
        {
            try
            {
                // A null server root makes Path.Combine throw while ServerPaths is built; the
                // catch logs it and no folder is created.
                foreach (string dir in ServerPaths)
                {
                    if (!string.IsNullOrWhiteSpace(dir))
                        if (dir.Length > 2)
                            if (dir.StartsWith(@"\\") || dir.Substring(1).StartsWith(@":\") || Path.IsPathRooted(dir))
                                if (!Directory.Exists(dir))
                                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(1, this, e);
            }
        }

        /// <summary>
        /// Creates only UNC or drive-letter paths longer than three characters, so a bare drive
        /// root such as "C:\" is skipped. Unlike the server check, a path rooted in any other form
        /// is never created here. The first exception stops the loop and is logged.
        /// </summary>
        internal virtual void CheckLocalDirectories()
        {
            try
            {
                foreach (string dir in LocalPaths)
                {
                    if (!string.IsNullOrEmpty(dir))
                        if (dir.Length > 3)
                            if (dir.StartsWith(@"\\") || dir.Substring(1).StartsWith(@":\"))
                                if (!Directory.Exists(dir))
                                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(2, this, e);   
            }
        }

        /// <summary>
        /// Maps a document type to its folder and always returns it with a trailing backslash, so
        /// callers can append a file name directly, as GetFilePath does. Server types combine
        /// ServerRootPath with a subfolder. Local types combine LocalUserDataPath, DatabaseName and
        /// a subfolder, so reading one of them can trigger the lazy local folder setup. An
        /// unmatched type leaves path null, and the result is just a backslash.
        /// </summary>
        public virtual string GetDocumentPath(DocumentTypes docType)
        {
            string path = null;
            switch (docType)
            {
                case DocumentTypes.Binaries:
                    path = Path.Combine(ServerRootPath, SERVER_BINARY_EXTENSION);
                    break;
                case DocumentTypes.Document:
                    path = Path.Combine(ServerRootPath, SERVER_DOCUMENT_EXTENSION);
                    break;
                case DocumentTypes.Template:
                    path = Path.Combine(ServerRootPath, SERVER_TEMPLATE_EXTENSION);
                    break;
                case DocumentTypes.Report:
                    path = Path.Combine(ServerRootPath, SERVER_REPORT_EXTENSION);
                    break;
                case DocumentTypes.TemporaryFiles:
                    path = Path.Combine(ServerRootPath, SERVER_TEMPORARY_EXTENSION);
                    break;
                case DocumentTypes.Backup:
                    path = Path.Combine(ServerRootPath, SERVER_BACKUP_EXTENSION);
                    break;
                case DocumentTypes.LocalBinaries:
                    // With the empty subfolder this is the per-database folder itself, e.g. <local
                    // data>\Sales\ once the trailing backslash is added.
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_BINARY_EXTENSION);
                    break;
                case DocumentTypes.LocalBinaryCopy:
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_BINARY_COPY_EXTENSION);
                    break;
                case DocumentTypes.LocalCompile:
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_COMPILE_EXTENSION);
                    break;
                case DocumentTypes.LocalVersions:
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_VERSIONS_EXTENSION);
                    break;
                case DocumentTypes.LocalPlugins:
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_PLUGIN_FOLDER_EXTENSION);
                    break;
                case DocumentTypes.LocalTemporary:
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_TEMP_FOLDER_EXTENSION);
                    break;
                case DocumentTypes.LocalDebug:
                    path = Path.Combine(LocalUserDataPath, DatabaseName, LOCAL_DEBUG_EXTENSION);
                    break;
                case DocumentTypes.ImportDocuments:
                    // The recursive call returns a path already ending in a backslash, which
                    // Path.Combine accepts, giving <root>\tmp\imp\ after the final append.
                    path = Path.Combine(GetDocumentPath(DocumentTypes.TemporaryFiles), SERVER_IMP_DOC_EXTENSION);
                    break;
                case DocumentTypes.ExportDocuments:
                    path = Path.Combine(GetDocumentPath(DocumentTypes.TemporaryFiles), SERVER_EXP_DOC_EXTENSION);
                    break;
                default:
                    break;
            }
            return path + @"\";
        }

        #endregion

        #region IFileSystem Members

        public virtual string ServerRootPath { get { return m_serverRoot; } }

        public virtual string LocalUserDataPath
        {
            get
            {
                if (m_localUserDataPath != null)
                    return m_localUserDataPath;
                else
                {
                    // The field must be set before CheckLocalDirectories runs. That method reads
                    // LocalPaths, which reads this property again, and a still-null field would
                    // start the initialization over without end.
                    m_localUserDataPath = GetUserDataPath();
                    CheckLocalDirectories();
                    return m_localUserDataPath;
                }
            }
        }

        /// <summary>
        /// True only when the server root directory exists at the moment of the call; nothing is
        /// cached.
        /// </summary>
        public virtual bool Connected { get { return Directory.Exists(ServerRootPath); } }

        public virtual string DocumentPath { get { return GetDocumentPath(DocumentTypes.Document); } }
        public virtual string CustomizingPath { get { return GetDocumentPath(DocumentTypes.Binaries); } }
        public virtual string TemplatePath { get { return GetDocumentPath(DocumentTypes.Template); } }
        public virtual string ReportPath { get { return GetDocumentPath(DocumentTypes.Report); } }
        public virtual string TempFilePath { get { return GetDocumentPath(DocumentTypes.TemporaryFiles); } }
        public virtual string BackupPath { get { return GetDocumentPath(DocumentTypes.Backup); } }
        public virtual string LocalCustomizingPath { get { return GetDocumentPath(DocumentTypes.LocalBinaries); } }
        public virtual string LocalBinaryCopyPath { get { return GetDocumentPath(DocumentTypes.LocalBinaryCopy); } }
        public virtual string LocalCompilePath { get { return GetDocumentPath(DocumentTypes.LocalCompile); } }
        public virtual string LocalVersionsPath { get { return GetDocumentPath(DocumentTypes.LocalVersions); } }
        public virtual string LocalInjectionPath { get { return GetDocumentPath(DocumentTypes.LocalPlugins); } }
        public virtual string LocalTemporaryPath { get { return GetDocumentPath(DocumentTypes.LocalTemporary); } }
        public virtual string LocalDebugPath { get { return GetDocumentPath(DocumentTypes.LocalDebug); } }
        public virtual string TempImportPath { get { return GetDocumentPath(DocumentTypes.ImportDocuments); } }
        public virtual string TempExportPath { get { return GetDocumentPath(DocumentTypes.ExportDocuments); } }

        /// <summary>
        /// Local paths are recomputed from this value on every read, but local folders are created
        /// only on the first LocalUserDataPath access, so folders for a name set later are not
        /// created by this class.
        /// </summary>
        public virtual string DatabaseName { get { return m_databaseName; } set { m_databaseName = value; } }

        /// <summary>
        /// Calls GetUserDataPath directly, which creates the base folder if needed; the
        /// per-database folder itself is not created here.
        /// </summary>
        public virtual string AssemblyTargetPath { get { return Path.Combine(GetUserDataPath(), DatabaseName); } }

        public virtual string AssemblyShortName { get { return DatabaseName + CUSTOMIZING_SUFFIX; } }
        public virtual string AssemblyUIShortName { get { return DatabaseName + CUSTOMIZING_UI_SUFFIX; } }

        /// <summary>
        /// Returns the local application data folder plus the fixed prefix, creating that folder if
        /// absent; the existence check runs on every call.
        /// </summary>
        public virtual string GetUserDataPath()
        {
            string appdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            appdata = Path.Combine(appdata, TARGET_PATH_PREFIX);
            if (!Directory.Exists(appdata))
                Directory.CreateDirectory(appdata);
            return appdata;
        }

        /// <summary>
        /// Builds folder + uid + extension by plain concatenation, so the extension must carry its
        /// own dot: Document with ".pdf" gives &lt;root&gt;\doc\&lt;uid&gt;.pdf.
        /// </summary>
        public virtual string GetFilePath(DocumentTypes docType, Guid uid, string extension)
        {
            string path = GetDocumentPath(docType);
            path = path + uid.ToString();
            if (docType == DocumentTypes.TemporaryFiles && !uid.Equals(Guid.Empty)) //documents that should uploaded to server to be used in jasper needs to have unqiue names, otherwise jasper uses always the first uploaded file if no input and output streams are used
                path = path + string.Format("_{0}", Guid.NewGuid().ToString()); 
            path = path + extension;
            return path;
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file does not exist.
        /// </summary>
        public virtual long GetFileSize(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            return fileInfo.Length;
        }

        public virtual bool DeleteFile(DocumentTypes docType, Guid uid, string extension)
        {
            return DeleteFile(GetFilePath(docType, uid, extension));
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted; a missing file or any delete
        /// exception gives false, and the exception is swallowed.
        /// </summary>
        public virtual bool DeleteFile(string path)
        {
            if (FileExists(path))
            {
                try
                {
                    File.Delete(path);
                    return true;
                }
                catch 
                {}
            }
            return false;
        }

        /// <summary>
        /// Copies an existing source into the typed location. An existing target blocks the copy
        /// unless overwriteExisting is set; in that case the target is deleted first, and the copy
        /// proceeds only if that deletion succeeded. A missing source, a blocked target or any copy
        /// exception yields false.
        /// </summary>
        public virtual bool CopyFile(string filePath, DocumentTypes docType, Guid uid, string extension, bool overwriteExisting)
        {
            if (File.Exists(filePath))
            {
                bool continueCopyProcess = !FileExists(docType, uid, extension);
                if (!continueCopyProcess && overwriteExisting) //delete file if file exists on path and overwriteExisting is true
                    continueCopyProcess = DeleteFile(docType, uid, extension);

                if (continueCopyProcess)
                {
                    string path = GetFilePath(docType, uid, extension);
                    try
                    {
                        // No overwrite flag here: the target was either absent or just deleted,
                        // and a file appearing in between makes Copy throw, which ends in false.
                        File.Copy(filePath, path);
                        return true;
                    }
                    catch 
                    { }
                }
            }
            return false;
        }

        public virtual bool FileExists(DocumentTypes docType, Guid uid, string extension)
        {
            string filePath = GetFilePath(docType, uid, extension);
            return (!string.IsNullOrEmpty(filePath) && FileExists(filePath));
        }   
        
        /// <summary>
        /// The Uri constructor throws UriFormatException for a relative path; absolute local or UNC
        /// paths become file URIs.
        /// </summary>
        public virtual Uri GetUri(string filePath)
        {
            return new Uri(filePath);
        }

        public virtual bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public virtual bool DeployedAssemblyExists(string filePath)
        {
            return File.Exists(filePath);
        }

        #region Version helpers

        /// <summary>
        /// The prefix is the version string with '_' separators plus a trailing '_', the naming
        /// that TryParseVersionPrefix reads back.
        /// </summary>
        internal static string GetVersionPrefix(System.Version version)
        {
            return AbstractCustomizingManager.VersionToString(version, '_') + "_";
        }

        /// <summary>
        /// Parses the file name only, so directory parts are ignored; returns false when
        /// StringToVersion yields null.
        /// </summary>
        internal static bool TryParseVersionPrefix(string filePath, out System.Version version)
        {
            return (version = AbstractCustomizingManager.StringToVersion(Path.GetFileName(filePath), '_')) != null;
        }
        #endregion

        /// <summary>
        /// Returns, in ascending order, the versions present for every given file name. The first
        /// name seeds the set with each version prefix found on files ending in that name, and each
        /// later name keeps only versions already in the set. Example: if versions v1 and v2 exist
        /// for A.dll but only v1 for B.dll, then {A.dll, B.dll} yields [v1]. An empty intersection,
        /// null arguments, an empty name list or any exception, such as a missing folder, gives
        /// null.
        /// </summary>
        public static System.Version[] GetAvailableFileVersions(string folderPath, string[] fileNames)
        {
            if (folderPath == null || fileNames == null || fileNames.Length == 0)
                return null;

            SortedSet<System.Version> returnList = null;
            System.Version fileVersion = new System.Version(0, 0, 0, 0);

            try
            {
                for (int i = 0; i < fileNames.Length; ++i)
                {
                    SortedSet<System.Version> tempList = new SortedSet<System.Version>();
                    foreach (string file in Directory.GetFiles(folderPath, "*" + fileNames[i]))
                    {
                        if (TryParseVersionPrefix(Path.GetFileName(file), out fileVersion))
                        {
                            // returnList is null only while i is 0, so the i == 0 test must come
                            // first and short-circuit before Contains is reached.
                            if (i == 0 || returnList.Contains(fileVersion))
                                tempList.Add(fileVersion);
                        }
                    }
                    // Replacing the set instead of merging into it is what narrows the result to
                    // the intersection.
                    returnList = tempList;
                }
                return returnList.Count > 0 ? returnList.ToArray() : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True only when every listed file exists in LocalVersionsPath\&lt;version&gt;; an empty
        /// array gives true. Without fileNames, the main assembly is required, and with withUI the
        /// UI assembly as well.
        /// </summary>
        public virtual bool LocalCustomizingExists(bool withUI, string version, string[] fileNames = null)
        {
            if (fileNames == null)
                fileNames = withUI
                    ? new string[] { 
                        Path.Combine(LocalVersionsPath, version, DatabaseName + CUSTOMIZING_SUFFIX), 
                        Path.Combine(LocalVersionsPath, version, DatabaseName + CUSTOMIZING_UI_SUFFIX)
                        }
                    : new string[] { 
                        Path.Combine(LocalVersionsPath, version, DatabaseName + CUSTOMIZING_SUFFIX) };

            // The default entries are already full paths, and Path.Combine returns a rooted last
            // argument unchanged, so they are checked as they stand; bare names from the caller
            // resolve inside the version folder.
            foreach (string fileName in fileNames)
                if (!File.Exists(Path.Combine(LocalVersionsPath, version, fileName)))
                    return false;
            return true;
        }
        
        /// <summary>
        /// Runs the range removal for the main and then the UI assembly name. The non-short-circuit
        /// &amp; makes both calls run even when the first fails, and the result is true only if
        /// both succeed.
        /// </summary>
        public virtual bool RemoveLocalCopyVersions(bool including, Version versionStart, Version versionEnd = null)
        {
            bool returnValue = true;
            return returnValue
                   & RemoveLocalCopyVersions(including, AssemblyShortName, versionStart, versionEnd)
                   & RemoveLocalCopyVersions(including, AssemblyUIShortName, versionStart, versionEnd);
        }

        /// <summary>
        /// Deletes version-prefixed copies of fileNameBody in LocalBinaryCopyPath. The range is
        /// [versionStart, versionEnd] when including is set and (versionStart, versionEnd]
        /// otherwise, and a null versionEnd removes the upper bound. Example: with copies 1.1, 1.2
        /// and 1.3, including false, start 1.2 and no end, only 1.3 is deleted. Files without a
        /// parseable prefix are never touched.
        /// </summary>
        public virtual bool RemoveLocalCopyVersions(bool including, string fileNameBody, Version versionStart, Version versionEnd = null)
        {
            // läuft über alle files mit * + fileName und prüft velresion

            // sichere alle files, die evtl. gelöscht werden muessen
            string[] fileNames = Directory.GetFiles(LocalBinaryCopyPath, "*" + fileNameBody);
            bool endDateTimeIsNull = (versionEnd == null);
            // The sorted set collects each match once, before any deletion starts.
            SortedSet<string> filesToDelete = new SortedSet<string>();

            // prüfen, welche löschen?
            foreach (string file in fileNames)
            {
                Version version;
                if (TryParseVersionPrefix(Path.GetFileName(file), out version))
                {
                    if (including && version >= versionStart)
                    {
                        if (endDateTimeIsNull || version <= versionEnd)
                            filesToDelete.Add(file);
                    }
                    else if (version > versionStart)
                    {
                        if (endDateTimeIsNull || version <= versionEnd)
                            filesToDelete.Add(file);
                    }
                }
            }

            try
            {
                // Deletion stops at the first failure: files removed before it stay removed, a
                // warning is logged and the method returns false.
                foreach (string file in filesToDelete)
                    File.Delete(file);
            }
            catch
            {
                CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20603, null, "Delete operation in local customizing folder has failed!"); 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ensures LocalVersionsPath\&lt;version&gt;\&lt;targetFileName&gt; exists, creating the
        /// version folder first. Equal MD5 hashes of source and target end early with true; a
        /// missing file on either side hashes to null and skips that shortcut.
        /// </summary>
        public virtual bool CopyAssembliesToLocalVersionsFolder(string sourcePath, string sourceFileName, string targetFileName, string version, bool fromServer = false, bool includeSymbols = false)
        {
            string targetPath = Path.Combine(LocalVersionsPath, version);
            try
            {
                // if folder not exists - create it and copy
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }
                // if already exists check file hash 
                //     only copy if not equal
                byte[] sourceHash = GetMD5Hash(Path.Combine(sourcePath, sourceFileName));
                byte[] targetHash = GetMD5Hash(Path.Combine(targetPath, targetFileName));
                if (sourceHash != null && targetHash != null && sourceHash.SequenceEqual(targetHash))
                    return true;

                // Copies only when the target is absent. When the target exists with different
                // content, nothing is copied, and the result is still true because the file
                // exists.
                if (!File.Exists(Path.Combine(targetPath, targetFileName)))
                {
                    string filePath = Path.Combine(sourcePath, sourceFileName);
                    string targetFilePath = Path.Combine(targetPath, targetFileName);

                    File.Copy(filePath, targetFilePath, true);

                    // Symbols are looked for only after an actual copy; the early return and the
                    // existing-target case skip them.
                    if (includeSymbols)
                        CopySymbolsAndSourceFiles(filePath, targetFilePath);
                }
            }
            catch (Exception e)
            {
                // Any failure, including folder creation, is logged and reported as false.
                CYVIVEXKernel.LogException(601, this, e);
                return false;
            }

            return File.Exists(Path.Combine(targetPath, targetFileName));
        }

        /// <summary>
        /// DeleteFile swallows its own exceptions, so success is judged afterwards by whether the
        /// file is gone; a file that never existed also gives true.
        /// </summary>
        public virtual bool RemoveAssemblyFromLocalVersionsFolder(string targetFileName, string version)
        {
            string targetPath = Path.Combine(LocalVersionsPath, version, targetFileName);
            try
            {
                if (File.Exists(targetPath))
                    DeleteFile(targetPath);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(602, this, e);
                return false;
            }

            return !File.Exists(targetPath);
        }

        /// <summary>
        /// Copies into LocalBinaryCopyPath, keeping the source name when targetFileName is null.
        /// Unlike the versions-folder copy, a target with a different hash is overwritten;
        /// identical hashes return true without copying.
        /// </summary>
        public virtual bool CopyAssembliesToLocalCopyFolder(string sourcePath, string sourceFileName, string targetFileName = null, bool fromServer = false, bool includeSymbols = false)
        {
            try
            {
                byte[] sourceHash = GetMD5Hash(Path.Combine(sourcePath, sourceFileName));
                byte[] targetHash = GetMD5Hash(Path.Combine(LocalBinaryCopyPath, (targetFileName == null) ? sourceFileName : targetFileName));
                if (sourceHash != null && targetHash != null && sourceHash.SequenceEqual(targetHash))
                    return true;

                string filePath = Path.Combine(sourcePath, sourceFileName);
                string targetFilePath = Path.Combine(LocalBinaryCopyPath, (targetFileName == null) ? sourceFileName : targetFileName);

                File.Copy(filePath, targetFilePath, true);

                if (includeSymbols)
                    CopySymbolsAndSourceFiles(filePath, targetFilePath);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(603, this, e);
                return false;
            }

            return File.Exists(Path.Combine(LocalBinaryCopyPath, (targetFileName == null) ? sourceFileName : targetFileName));
        }

        public virtual bool CopySourceFileToLocalCopyFolder(string sourceFile, Version version)
        {
            if (!string.IsNullOrEmpty(sourceFile))
            {
                if(File.Exists(sourceFile))
                {
                    FileInfo sourceFileInfo = new FileInfo(sourceFile);
                    string targetPath = string.Format(@"{0}\{1}_{2}", LocalBinaryCopyPath, AbstractCustomizingManager.VersionToString(version, '_'), sourceFileInfo.Name);
                    if (!File.Exists(targetPath))
                    {
                        File.Copy(sourceFile, targetPath);
                        return File.Exists(targetPath);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Derives both symbol paths by replacing .dll with .pdb, ignoring case. The symbols,
        /// followed by the matching source files, are copied only when the source symbols exist and
        /// the target symbols do not. Any exception is logged and gives false; otherwise the result
        /// is true even when nothing was copied.
        /// </summary>
        protected virtual bool CopySymbolsAndSourceFiles(string sourcePath, string targetPath)
        {
            try
            {
                string srcSymbols = sourcePath;
                if (srcSymbols.EndsWith(DLL, StringComparison.OrdinalIgnoreCase))
                    srcSymbols = System.Text.RegularExpressions.Regex.Replace(sourcePath, DLL, PDB, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                string tgtSymbols = targetPath;
                if (tgtSymbols.EndsWith(DLL, StringComparison.OrdinalIgnoreCase))
                    tgtSymbols = System.Text.RegularExpressions.Regex.Replace(tgtSymbols, DLL, PDB, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (File.Exists(srcSymbols) && !File.Exists(tgtSymbols))
                {
                    File.Copy(srcSymbols, tgtSymbols, true);
                    CopyCorrespondingSourceFile(srcSymbols, tgtSymbols);
                }
                        
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(604, this, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the first three '_'-separated parts of the symbol file name as a prefix and copies
        /// every .cs file in the same folder that starts with it into the target folder, with the
        /// prefix removed. Example: a_b_c_Lib.pdb gives the pattern a_b_c_*.cs, and a_b_c_Class1.cs
        /// is copied as Class1.cs. Names with fewer than three parts copy nothing.
        /// </summary>
        private bool CopyCorrespondingSourceFile(string symbolSourceFile, string targetPath)
        {
            if (!string.IsNullOrEmpty(symbolSourceFile) && !string.IsNullOrEmpty(targetPath))
            {
                FileInfo symbolSourceFileInfo = new FileInfo(symbolSourceFile);
                FileInfo targetPathInfo = new FileInfo(targetPath);
                if (symbolSourceFileInfo != null && targetPathInfo != null)
                {
                    string[] symSplit = symbolSourceFileInfo.Name.Split('_');
                    if (symSplit != null && symSplit.Length >= 3)
                    {
                        string searchString = string.Format("{0}_{1}_{2}_", symSplit[0], symSplit[1], symSplit[2]);
                        string searchPattern = string.Format("{0}*.cs", searchString);
                        foreach (FileInfo file in symbolSourceFileInfo.Directory.GetFiles(searchPattern))
                        {
                            string targetFilename = file.Name.Replace(searchString, "");
                            // CopyTo without overwrite throws if the file already exists in the
                            // target folder; the exception reaches CopySymbolsAndSourceFiles,
                            // which logs it.
                            file.CopyTo(targetPathInfo.Directory.FullName + @"\" + targetFilename);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites targetFileName inside CustomizingPath; any exception, including a missing
        /// source, gives false without logging.
        /// </summary>
        public virtual bool DeployAssemblyOnServer(string sourceFilePath, string targetFileName)
        {
            try
            {
                string targetPath = CombinePath(CustomizingPath, targetFileName);
                File.Copy(sourceFilePath, targetPath, true);
            }
            catch
            {
                return false;
            }

            return true;
        }
        #region Encryption/Checksum
        
        /// <summary>
        /// Returns null when the file cannot be opened or hashed; the finally closes the stream on
        /// every path, including the return from the catch.
        /// </summary>
        public virtual byte[] GetMD5Hash(string filePath)
        {
            FileStream file = null;
            byte[] retVal = null;
            try
            {
                file = File.OpenRead(filePath);
                retVal = GetMD5Hash(file);

            }
            catch
            {
                return null;
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Hashes from the stream's current position to its end and leaves the stream open; any
        /// failure returns null.
        /// </summary>
        public virtual byte[] GetMD5Hash(Stream stream)
        {
            try
            {
                using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
                {
                    return md5Hash.ComputeHash(stream);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same order as the default pair LocalCustomizingExists checks: main assembly first, then
        /// UI.
        /// </summary>
        public string[] GetRequiredAssemblyShortFileNames(bool withUI)
        {
            if (!withUI)
                return new string[] { AssemblyShortName };
            else
                return new string[] { AssemblyShortName, AssemblyUIShortName };
        }

        public virtual string CombinePath(string part1, string part2)
        {
            return Path.Combine(part1, part2);
        }
        #endregion

        /// <summary>
        /// The caller owns the returned stream and must dispose it. Returns null when the file is
        /// missing or cannot be opened, and only open failures are logged.
        /// </summary>
        public virtual Stream DownloadToStream(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                    return new FileStream(filePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(3, this, e);
            }
            return null;
        }


        public virtual bool UploadFromStream(string filePath, Stream stream)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(filePath))
                {
                    fs = File.Create(filePath);
                    fs.Close();                 
                }


                // Rewinding requires a seekable stream; a non-seekable one throws here, and the
                // call logs the exception and returns false.
                stream.Seek(0, SeekOrigin.Begin);
                //create and write the new  file
                fs = File.OpenWrite(filePath);
                // Truncating first leaves no tail of older, longer content: writing 10 bytes over
                // a 50-byte file would otherwise keep 40 old bytes.
                fs.SetLength(0);
                stream.CopyTo(fs);

                return true;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(6201, this, e);
                return false;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Writes nothing when targetFilePath is empty, or when the target exists and
        /// deleteExistingFile is false. Invalid Base64 is logged and gives false, and so does input
        /// that decodes to zero bytes.
        /// </summary>
        public virtual bool UploadFromBase64(string targetFilePath, string x64, bool deleteExistingFile)
        {
            if (!string.IsNullOrEmpty(targetFilePath))
            {
                try
                {
                    if (!File.Exists(targetFilePath) || deleteExistingFile)
                    {
                        byte[] bytes = Convert.FromBase64String(x64);
                        if (bytes != null && bytes.Length > 0)
                        {
                            // The bytes go to a temporary file first and are then moved into
                            // place, so the target is replaced only after the write has succeeded.
                            string targetTempFilePath = Path.GetTempFileName();
                            File.WriteAllBytes(targetTempFilePath, bytes);

                            FileInfo fInfo = new FileInfo(targetTempFilePath);
                            if (fInfo.Exists)
                            {
                                // FileInfo.MoveTo does not overwrite, so an existing target must
                                // be deleted just before the move.
                                if (File.Exists(targetFilePath))
                                    File.Delete(targetFilePath);
                                fInfo.MoveTo(targetFilePath);
                                return File.Exists(targetFilePath);
                            }
                            else
                                CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 22016, this, "Writing base64 to " + targetTempFilePath + " failed!");
                        }
                    }
                }
                catch (Exception e)
                {
                    CYVIVEXKernel.LogException(2001, this, e);
                }
            }
            return false;
        }

        /// <summary>
        /// Null for a missing file; read errors on an existing file propagate to the caller.
        /// </summary>
        public virtual byte[] ReadAllBytes(string filePath)
        {
            if(File.Exists(filePath))
            {
                return File.ReadAllBytes(filePath);
            }
            return null;
        }

        /// <summary>
        /// Null when the file does not exist.
        /// </summary>
        public virtual string GetContentAsBase64(string filePath)
        {
            byte[] bytes = ReadAllBytes(filePath);
            if (bytes != null)
                return Convert.ToBase64String(bytes);

            return null;
        }

        /// <summary>
        /// Null when the Interfaces folder does not exist under the application base directory; the
        /// Injection property below does the same for its folder.
        /// </summary>
        public virtual string AppDomainInterfaceFolderName
        {
            get
            {
                string appDomainInterfacePath = AppDomain.CurrentDomain.BaseDirectory + @"\" + DOMAIN_INTERFACE_FOLDER;
                if (Directory.Exists(appDomainInterfacePath))
                    return appDomainInterfacePath;
                return null;
            }
        }

        public virtual string AppDomainInjectionFolderName
        {
            get
            {
                string appDomainInjectionPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DOMAIN_INJECTION_FOLDER);
                if (Directory.Exists(appDomainInjectionPath))
                    return appDomainInjectionPath;
                return null;
            }
        }
        #endregion
    }
}
