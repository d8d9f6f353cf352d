/*
 * Defines an in-memory store of content objects keyed by Guid. It supports single and batch adds,
 * replace and remove, and lookup by id, by meta definition and by parent or child relation. It
 * raises ContentAdded with the added objects.
 */
namespace CYVIVEX.DataProvider.Interfaces
{
    using System;
    using System.Collections.Generic;

    using CYVIVEX.Abstract.Content;
    using CYVIVEX.Library.Interfaces;

    /// <summary>
    /// Handler signature for ContentAdded; the added objects arrive together as one list along with
    /// the initialLoading flag.
    /// </summary>
    public delegate void ContentAddedHandler(object sender, IList<IWinXContent> addedContents, bool initialLoading = false);

    public interface IContentStorage
    {
        event ContentAddedHandler ContentAdded;

        bool AddNewContentObject(IWinXContent newContent, bool initialLoading = false);

        void AddNewContentObjects(IList<IWinXContent> newContents, bool initialLoading = false);

        /// <summary>
        /// Unlike AddNewContentObject, this overload may overwrite an entry that already has the
        /// same Guid.
        /// </summary>
        bool AddOrReplaceContentObject(IWinXContent newContent);

        void AddOrReplaceNewContentObjects(IList<IWinXContent> newContents);

        bool RemoveContentObject(Guid uid);

        void Clear();

        IWinXContent GetContentObject(Guid uid);

        IList<IWinXContent> GetContentObjects(ICollection<Guid> uids);

        IList<IWinXContent> GetContentObjects(IList<IMetaDefinition> metaDefs);

        int Count { get; }

        bool ContainsContentObject(Guid uid);

        List<IWinXContent> GetChildContentObjects(Guid parentUID);

        /// <summary>
        /// This overload also returns, through the out list, the Guids of items to load from cache.
        /// </summary>
        List<IWinXContent> GetChildContentObjects(Guid parentUID, out List<Guid> itemsToLoadFromCache);

        List<IWinXContent> GetParentContentObjects(Guid childUID);

        List<IWinXContent> GetChildTree(Guid parentUID);

        IList<IWinXContent> AllItems { get; }
    }
}
