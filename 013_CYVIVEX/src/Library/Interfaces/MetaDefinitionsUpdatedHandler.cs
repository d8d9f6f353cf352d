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
        /// <summary>
        /// The server's meta definitions differ from the local ones and were not taken over.
        /// </summary>
        Outdated = 30,
        /// <summary>
        /// The request for the server's meta definitions failed.
        /// </summary>
        RequestError = 6,

        // Names the data provider (009) uses: Imported after new definitions were saved, Updated
        // when uncommitted local changes blocked the replacement.
        Imported = Success,
        Updated = UncommitedData,
    }

    public delegate void MetaDefinitionsUpdatedHandler(object sender, IMetaDefsUpdateEventArgs e);

}
