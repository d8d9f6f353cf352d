using System;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Carries an UID with additional information pertaining to deletion of the item with the UID locally in the database.
    /// Useful for communicating deletions obtained by a server call to Sync Handler code that manages the local database.
    /// </summary>
    public interface IServiceGuid : IComparable<IServiceGuid>
    {
        /// <summary>
        /// The UID of a content item
        /// </summary>
        Guid Guid { get; }

        /// <summary>
        /// Set to true if the content item behind this UID should be considered deleted.
        /// </summary>
        bool IsDeleted { get; }
    }
}
