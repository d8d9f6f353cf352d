namespace CYVIVEX.WinX.DataProvider.Interfaces
{
    /// <summary>
    /// Die Interface beinhaltet das RamCache. Darin befindlich sind Content/Metadefinition-Sammlungen sowie eine
    /// UIDs-Sammlung für Content/Metadefinition.
    /// </summary>
    public interface IRamCache
    {
        /// <summary>
        /// enthaltene Content-Storage
        /// </summary>
        IContentStorage ContentObjects { get; }
        /// <summary>
        /// enthaltene Metadefinitions-Storage
        /// </summary>
        IMetaDefinitionStorage MetaDefinitions { get; }
        /// <summary>
        /// enthaltende UIDs
        /// </summary>
        IUIDLists UidLists { get; }
    }
}
