namespace CYVIVEX.Kernel
{
    public enum ACMDeleteConfiguration
    {
        NotDeleteable,
        RemoveFromOwner,
        Deleteable,

        // The web service's names for the members above.
        RejectDeletion = NotDeleteable,
        AllowLinkDeletion = RemoveFromOwner,
        AllowHardDeletion = Deleteable,
    }

    public enum BinariesDeploymentTypes
    {
        undefined,
        FileSystem,
        Database,
    }

    public enum DeleteStatus
    {
        /// <summary>
        /// Explicit values are fixed so a stored status keeps its meaning if members are reordered;
        /// Deleted is negative and lies outside the marked range.
        /// </summary>
        NotDeleted = 0,
        Deleted = -1,
        MarkedForDeletion = 1,
        MarkedForShallowDeletion = 2,
    }

    public enum DocumentTypes
    {
        Binaries,
        Document,
        Template,
        Report,
        TemporaryFiles,
        LocalBinaries,
        LocalBinaryCopy,
        LocalCompile,
        LocalVersions,
        LocalPlugins,
        LocalTemporary,
        LocalDebug,
        Backup,

        ImportDocuments,
        ExportDocuments,

        // Web content types the cloud file system (004) names; GetDocumentPath has no folder of its own for them.
        DynamicPages,
        StyleSheets,
        Javascript,
        MiscellaneousData,
        Media,

        // The web service's names for the temporary files (uploads are stored there before they are saved).
        Temp = TemporaryFiles,
        Unknown = TemporaryFiles,
    }

    public enum FileSystemTypes
    {
        Undefined,
        UNC,
        Cloud,

        // The cloud file system's initializer (004) names the local (UNC) file system File.
        File = UNC,

        // The studio (003) names the cloud file system Azure.
        Azure = Cloud,
    }

    /// <summary>
    /// Members are declared in ascending version order, so an ordinal comparison follows version
    /// order only while new versions are appended at the end.
    /// </summary>
    public enum KernelVersions
    {
        unknown,
        Version_2_2_0_0,
        Version_2_2_1_0,
        Version_2_2_2_0,
        Version_2_2_3_0,
        Version_2_3_0_0,
        Version_2_4_0_0,
        Version_2_5_0_0,
        Version_2_5_1_0,
        Version_2_5_2_0,
        Version_2_6_0_0,
        Version_2_6_1_0,
        Version_2_6_2_0,
        Version_2_6_3_0,
        Version_3_5_0_0,
        Version_3_6_0_0,
        Version_3_7_0_0,
        Version_4_0_0_0,
        /// <summary>
        /// Names the data layer (008) uses.
        /// </summary>
        Version400 = Version_4_0_0_0,
        V400 = Version_4_0_0_0
    }
}
