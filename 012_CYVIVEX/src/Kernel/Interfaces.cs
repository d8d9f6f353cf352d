/*
 * Declares the kernel's contracts for property descriptors, rules, queries, views, file storage,
 * environment start-up, encryption and change logs; they hold no code, so all behaviour lives in
 * implementers. Several form chains: IPropertyDescriptor is extended in turn by the base, query,
 * logical-query and single-join descriptors, IRule by INameCreatorRule and IUBIKObject by
 * IUBIKAction. Environment start-up returns an IEnvironmentInitInfo whose IInjectionInformation
 * lists plugins, classifications, selective lists and IModuleInformation entries.
 * IExtendedViewInformation carries a session into IQuery.Evaluate and into IView and IViewItem
 * lookups, and IChangeLogManager, IView and IViewItem each take Preload with a ViewCacheState.
 */
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Adds value, type, index kind, string limit and change-log data to the name, index and
    /// ID-column members of IPropertyDescriptor; every query descriptor below inherits all of it
    /// through IQueryPropertyDescriptor.
    /// </summary>
    public interface IBasePropertyDescriptor : IPropertyDescriptor
    {
        string Description { get; }

        object Value { get; }

        bool IsNull { get; }

        PropertyTypes PropertyType { get; }

        PropertyIndexTypes IndexType { get; }

        int MaxStringLength { get; }

        /// <summary>
        /// Sits beside Value, so a reader can compare the current value with the one before it
        /// through the same descriptor.
        /// </summary>
        object PreviousValue { get; }

        bool LogChangedValue { get; }

        /// <summary>
        /// This and the next two change-log members are nullable, so callers must handle a missing
        /// change-log timestamp, validation timestamp or validation login.
        /// </summary>
        System.DateTime? ChangeLogTS { get; }

        System.DateTime? ChangeLogValidationTS { get; }

        System.Guid? ChangeLogValidationLogin { get; }
    }

    public interface IBlockThrowDBException
    {
        bool Block();
    }

    /// <summary>
    /// GetChangeLogs returns an array of entries and LastChange a single entry, both keyed by a
    /// content object and a property name; Preload takes the same ViewCacheState as the view
    /// Preload methods.
    /// </summary>
    public interface IChangeLogManager
    {
        ChangeLog.PropertyValueChangeLog[] GetChangeLogs(BaseClass content, string propertyName);

        ChangeLog.PropertyValueChangeLog LastChange(BaseClass content, string propertyName);

        void Preload(ViewCacheState state);
    }

    /// <summary>
    /// Plain text travels as a string and encrypted data as a byte array: Encrypt goes from string
    /// to bytes, Decrypt from bytes to string.
    /// </summary>
    public interface IEncryption
    {
        string Decrypt(byte[] data);
        byte[] Encrypt(string data);
    }

    public interface IEnvironmentInitInfo
    {
        /// <summary>
        /// Read together with InitCustomizingOK; the interface exposes the two as separate flags.
        /// </summary>
        bool OK { get; }

        CYVIVEXEnvironment Environment { get; }

        System.Globalization.CultureInfo CultureInfo { get; }

        bool InitCustomizingOK { get; }

        IInjectionInformation InjectionInformation { get; }

        Tenant[] Tenants { get; }

        string LoginName { get; }

        string SatelliteName { get; }
    }

    public interface IEnvironmentInitializer
    {
        /// <summary>
        /// Asynchronous, so the init info, including its OK flag, is only available once the
        /// returned Task completes.
        /// </summary>
        System.Threading.Tasks.Task<IEnvironmentInitInfo> Initialize(EnvironmentParamter parameter);
    }

    public interface IExtendedViewInformation
    {
        /// <summary>
        /// Settable, so a session can be assigned before the object is passed to view or query
        /// calls.
        /// </summary>
        CYVIVEXSession Session { get; set; }
    }

    /// <summary>
    /// Files are addressed in two ways: by a raw path, or by a document type, UID and extension,
    /// which GetFilePath turns into a path. FileExists and DeleteFile offer both forms, and
    /// CopyFile takes one of each.
    /// </summary>
    public interface IFileSystem
    {
        FileSystemTypes Type { get; }

        bool Connected { get; }

        System.IO.Stream DownloadToStream(string filePath);
        bool UploadFromStream(string filePath, System.IO.Stream stream);
        /// <summary>
        /// Takes the content as a Base64 string, the same encoding GetContentAsBase64 returns, plus
        /// a flag for deleting an existing file.
        /// </summary>
        bool UploadFromBase64(string filePath, string x64, bool deleteExistingFile);

        bool FileExists(DocumentTypes docType, System.Guid uid, string extension);
        bool FileExists(string filePath);

        bool CopyFile(string filePath, DocumentTypes docType, System.Guid uid, string extension, bool overwriteExisting);
        bool DeleteFile(DocumentTypes docType, System.Guid uid, string extension);
        bool DeleteFile(string path);

        string AssemblyShortName { get; }

        string AssemblyTargetPath { get; }

        string AssemblyUIShortName { get; }

        string ReportPath { get; }

        string ServerRootPath { get; }

        string TempFilePath { get; }

        string TemplatePath { get; }

        string BackupPath { get; }

        string CustomizingPath { get; }

        /// <summary>
        /// The only settable property of IFileSystem, so the database name can change after the
        /// file system object exists.
        /// </summary>
        string DatabaseName { get; set; }

        string DocumentPath { get; }

        string LocalCustomizingPath { get; }

        string LocalUserDataPath { get; }

        string LocalVersionsPath { get; }

        string LocalBinaryCopyPath { get; }

        string LocalCompilePath { get; }

        string LocalInjectionPath { get; }

        string LocalTemporaryPath { get; }

        string LocalDebugPath { get; }

        string TempImportPath { get; }

        string TempExportPath { get; }

        string AppDomainInjectionFolderName { get; }
        string AppDomainInterfaceFolderName { get; }

        string[] GetRequiredAssemblyShortFileNames(bool withUI);

        string GetUserDataPath();

        string GetFilePath(DocumentTypes docType, System.Guid uid, string extension);

        long GetFileSize(string path);

        /// <summary>
        /// targetFileName defaults to null and fromServer and includeSymbols to false, so a
        /// two-argument call is valid; unlike CopyAssembliesToLocalVersionsFolder, the target name
        /// may be left out here.
        /// </summary>
        bool CopyAssembliesToLocalCopyFolder(
            string sourcePath,
            string sourceFileName,
            string targetFileName = null,
            bool fromServer = false,
            bool includeSymbols = false);

        /// <summary>
        /// The version is passed as a string, while RemoveLocalCopyVersions takes System.Version;
        /// RemoveAssemblyFromLocalVersionsFolder takes the same file name and version string.
        /// </summary>
        bool CopyAssembliesToLocalVersionsFolder(
            string sourcePath,
            string sourceFileName,
            string targetFileName,
            string version,
            bool fromServer = false,
            bool includeSymbols = false);

        bool RemoveAssemblyFromLocalVersionsFolder(string targetFileName, string version);

        bool LocalCustomizingExists(bool withUI, string version, string[] fileNames = null);

        /// <summary>
        /// One overload narrows by fileNameBody; in both, versionEnd is optional and defaults to
        /// null, so a call with only a start version compiles.
        /// </summary>
        bool RemoveLocalCopyVersions(bool including, string fileNameBody, System.Version versionStart, System.Version versionEnd = null);

        bool RemoveLocalCopyVersions(bool including, System.Version versionStart, System.Version versionEnd = null);

        bool CopySourceFileToLocalCopyFolder(string sourceFile, System.Version version);

        bool DeployAssemblyOnServer(string sourceFilePath, string targetFileName);

        bool DeployedAssemblyExists(string filePath);

        System.Uri GetUri(string filePath);

        string CombinePath(string part1, string part2);

        byte[] ReadAllBytes(string filePath);

        string GetContentAsBase64(string filePath);
    }

    public interface IFileSystemFactory
    {
        /// <summary>
        /// Settable, so the active IFileSystem can be swapped after the factory exists, and readers
        /// get whichever instance was assigned last.
        /// </summary>
        IFileSystem FileSystem { get; set; }
    }

    public interface IInjectionInformation
    {
        string[] AvailablePlugins { get; }

        System.Reflection.Assembly[] LoadedPlugins { get; }

        Classification.SystemClassification[] InjectedClassifications { get; }

        SelectiveList[] InjectedSelectiveLists { get; }

        IModuleInformation[] ConfiguredModules { get; }
    }

    public interface ILogicalQueryPropertyDescriptor : IQueryPropertyDescriptor
    {
        IPropertyDescriptor CompareProperty { get; }
    }

    public interface IModuleInformation
    {
        System.Guid UID { get; }

        string Name { get; }

        bool Installed { get; }
    }

    /// <summary>
    /// Names the same IRuleConverter as IRule does.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(CYVIVEX.Format.TypeConverters.IRuleConverter))]
    public interface INameCreatorRule : IRule
    {
        string CreateNewName(ActionParameter param);

        string CreateNewDescription(ActionParameter param);
    }

    public interface IObjectUpdateInformation
    {
        CYVIVEXSession UpdateSession { get; }

        IValidationInformation ValidationInformation { get; }

        TargetApplication Application { get; }

        bool StagedProcessing { get; }

        CYVIVEX.Interface.InterfaceExecution InterfaceExecution { get; }
    }

    /// <summary>
    /// Root of the descriptor chain: every descriptor in this file exposes Name, Index and IDColumn
    /// through it.
    /// </summary>
    public interface IPropertyDescriptor
    {
        string Name { get; }
        int Index { get; }

        bool IDColumn { get; }
    }

    public interface IQuery
    {
        MetaClass FilterClass { get; }

        CYVIVEXClassList<BaseClass> Evaluate();

        /// <summary>
        /// Same as the overload above but also passes an IExtendedViewInformation, which carries a
        /// session.
        /// </summary>
        CYVIVEXClassList<BaseClass> Evaluate(IExtendedViewInformation viewInformation);

        MetaClass MetaClass { get; }

        System.Guid UID { get; }

        bool SetSearchCriterion<T>(System.Guid criterionId, T value);

        /// <summary>
        /// Returns the criterion ID through an out parameter, the same Guid type the ID overload
        /// takes, so a later call can address that criterion directly.
        /// </summary>
        bool SetSearchCriterion<T>(string propertyName, T value, out System.Guid criterionId);

        /// <summary>
        /// searchOperator and logicalAnd have the same types as the settable SearchOperator and
        /// LogicalAnd on IQueryPropertyDescriptor.
        /// </summary>
        System.Guid AddSearchCriterion<T>(
            string propertyName,
            int index,
            T value,
            QuerySearchItemOperator searchOperator,
            bool logicalAnd);
    }

    public interface IQueryPropertyDescriptor : IBasePropertyDescriptor
    {
        string LogicalOperator { get; }

        QuerySearchItemOperator SearchOperator { get; set; }

        bool LogicalAnd { get; set; }

        string Operator { get; }

        bool LikeComparison { get; }
    }

    [System.ComponentModel.TypeConverter(typeof(CYVIVEX.Format.TypeConverters.IRuleConverter))]
    public interface IRule
    {
        string Name { get; }

        string Description { get; }

        bool IsMetaRule { get; }

        bool IsSystemRule { get; }

        /// <summary>
        /// Returns the verdict as a bool and the violated rule items through the out list, so one
        /// call yields both; because the list is an out parameter, every implementation must assign
        /// it on every return path.
        /// </summary>
        bool IsFullfilled(BaseClass proband, out CYVIVEXClassList<RuleItem> violated);
    }

    public interface ISerializedEventItem
    {
        CYVIVEX.Content.ContentClass Content { get; }

        bool IsUpToDate { get; }

        SerializationType Type { get; }
    }

    public interface ISingleJoinQueryPropertyDescriptor : ILogicalQueryPropertyDescriptor
    {
        Query SingleJoin { get; }
    }

    /// <summary>
    /// Inherits Name, Description and ID from IUBIKObject; IsApplicable and Perform both take a
    /// BaseClass.
    /// </summary>
    public interface IUBIKAction : IUBIKObject
    {
        bool IsApplicable(BaseClass obj);

        void Perform(BaseClass obj);

        SelectiveItem CategoryObject { get; }
    }

    public interface IUBIKObject
    {
        string Name { get; }

        string Description { get; }

        string ID { get; }
    }

    public interface IUBIKScopeComponent
    {
        PropertyScopes Scope { get; set; }
    }

    /// <summary>
    /// Same nullable timestamp and login pair as the change-log validation members of
    /// IBasePropertyDescriptor.
    /// </summary>
    public interface IValidationInformation
    {
        System.DateTime? ValidationTimeStamp { get; }

        System.Guid? ValidationLogin { get; }
    }

    public interface IView
    {
        /// <summary>
        /// Children has two overloads, one with a fullBranchSync flag; ChildrenForBranchSync is a
        /// separate entry point.
        /// </summary>
        CYVIVEXClassList<CYVIVEX.Content.ContentClass> Children(
            CYVIVEX.Content.ACM.IACMCyvivexContent contentObject,
            bool fullBranchSync,
            IExtendedViewInformation viewInfo);

        CYVIVEXClassList<CYVIVEX.Content.ContentClass> Children(CYVIVEX.Content.ACM.IACMCyvivexContent contentObject, IExtendedViewInformation viewInfo);

        CYVIVEXClassList<CYVIVEX.Content.ContentClass> ChildrenForBranchSync(CYVIVEX.Content.ACM.IACMCyvivexContent contentObject, IExtendedViewInformation viewInfo);

        CYVIVEXClassList<CYVIVEX.Content.ContentClass> Parents(CYVIVEX.Content.ACM.IACMCyvivexContent contentObject, IExtendedViewInformation viewInfo);

        CYVIVEXClassList<CYVIVEX.Content.ContentClass> RootObjects();

        /// <summary>
        /// This and SortedRootObjects return ViewSortInformation lists rather than content lists.
        /// </summary>
        System.Collections.Generic.List<ViewSortInformation> SortedChildren(CYVIVEX.Content.ACM.IACMCyvivexContent contentObject);

        System.Collections.Generic.List<ViewSortInformation> SortedRootObjects();

        bool AddElement(CYVIVEX.Content.ContentClass owner, CYVIVEX.Content.ContentClass child);

        bool RemoveElement(CYVIVEX.Content.ContentClass owner, CYVIVEX.Content.ContentClass child);

        CYVIVEXClassList<MetaClass> PossibleChildMetaClasses(MetaClass parentMetaClass);

        void Preload(ViewCacheState state);
    }

    /// <summary>
    /// Repeats IView's Children, Parents, AddElement and RemoveElement for one item. It also adds
    /// the IsDefinedFor checks, a target meta class and a comparer for ordering BaseClass objects.
    /// </summary>
    public interface IViewItem
    {
        CYVIVEXClassList<CYVIVEX.Content.ContentClass> Children(
            CYVIVEX.Content.ACM.IACMCyvivexContent contentObject,
            bool fullBranchSync,
            IExtendedViewInformation viewInfo);

        CYVIVEXClassList<CYVIVEX.Content.ContentClass> Parents(CYVIVEX.Content.ACM.IACMCyvivexContent contentObject, IExtendedViewInformation viewInfo);

        bool AddElement(CYVIVEX.Content.ContentClass owner, CYVIVEX.Content.ContentClass child);

        bool RemoveElement(CYVIVEX.Content.ContentClass owner, CYVIVEX.Content.ContentClass child);

        bool IsDefinedForChildsEvaluation(CYVIVEX.Content.ACM.IACMCyvivexContent owner);

        bool IsDefinedForParentsEvaluation(CYVIVEX.Content.ACM.IACMCyvivexContent child);

        MetaClass TargetMetaClass();

        System.Collections.Generic.IComparer<CYVIVEX.Kernel.BaseClass> CreateComparer();

        // Caching
        bool ProvidesPreloading(ViewCacheState state);

        /// <summary>
        /// Takes the same ViewCacheState as ProvidesPreloading above it and as IView.Preload.
        /// </summary>
        void Preload(ViewCacheState state);

        int CacheSize();
    }
}
