namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Carried by MetaDefinitionsUpdated.
    /// </summary>
    public interface IMetaDefsUpdateEventArgs
    {
        /// <summary>
        /// Gets the status of the data update invoked.
        /// </summary>
        MetaDefsUpdateStatus Status { get; }
    }

    /// <summary>
    /// MetaDefsUpdateStatus
    /// </summary>
    public enum MetaDefsUpdateStatus
    {
        Unknown = 0,
        Success = 1,
        /// <summary>
        /// The values are spaced, not numbered one after the other; keep them fixed where they are
        /// stored or compared as numbers.
        /// </summary>
        UnknownError = 5,
        /// <summary>
        /// Meta definitions were not updated because local data is not yet committed.
        /// </summary>
        UncommitedData = 10,

    }

    public delegate void MetaDefinitionsUpdatedHandler(object sender, IMetaDefsUpdateEventArgs e);
}
