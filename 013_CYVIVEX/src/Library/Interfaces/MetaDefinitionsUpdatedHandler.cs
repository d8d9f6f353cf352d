using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// The gaps between values leave room for new codes; keep existing numbers unchanged.
    /// </summary>
    public enum MetaDefsUpdateStatus
    {
        Unknown = 0,
        Success = 1, // OK
        UnknownError = 5,
        /// <summary>
        /// Meta definitions were not updated because local data was not committed yet.
        /// </summary>
        UncommitedData = 10,
        InterruptedByUser = 20,
    }

    public delegate void MetaDefinitionsUpdatedHandler(object sender, IMetaDefsUpdateEventArgs e);

}
