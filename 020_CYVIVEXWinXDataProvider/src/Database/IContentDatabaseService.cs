using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.WinX.DataProvider.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// The local content database as the data provider calls it: the WinX library's database service plus the query,
    /// login and expiry members the provider's local load reads it through. The app hands it in with the provider.
    /// </summary>
    public interface IContentDatabaseService : CYVIVEX.WinX.Library.Interfaces.IContentDatabaseService
    {
        /// <summary>
        /// Removes all local content (the database stays mounted).
        /// </summary>
        Task Clear();

        /// <summary>
        /// True when the local content is too old to be shown before the server has been asked.
        /// </summary>
        Task<bool> IsLocalContentExpiredAsync();

        /// <summary>
        /// Loads the stored state of the given login (its local lists) before its content is read.
        /// </summary>
        Task LoadLoginAsync(string loginName);

        /// <summary>
        /// Loads the UIDs of the objects the service already knows, after the local content has been read.
        /// </summary>
        Task LoadServicedUIDsAsync();

        /// <summary>
        /// The UIDs of the stored objects the query selects.
        /// </summary>
        Task<IList<Guid>> GetContentObjectGuids(DataQuery query);

        /// <summary>
        /// At most count UIDs of the stored objects the query selects, from offset on.
        /// </summary>
        Task<IList<Guid>> GetContentObjectGuids(DataQuery query, int offset, int count);

        /// <summary>
        /// The stored objects with the given UIDs, by UID.
        /// </summary>
        Task<IDictionary<Guid, IContentHeader>> GetContentObjects(IEnumerable<Guid> uids);

        /// <summary>
        /// At most count of the stored objects the query selects, from offset on, by UID.
        /// </summary>
        Task<IDictionary<Guid, IContentHeader>> GetContentObjects(DataQuery query, int offset, int count);

        /// <summary>
        /// The stored objects the RAM cache does not hold yet.
        /// </summary>
        Task<IList<IContentHeader>> ReadLocalContentAsync(IRamCache ramCache);
    }
}
