using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {
        /// <summary>
        /// When set, replaces the query for the UIDs the full local load reads.
        /// </summary>
        protected Func<IList<Guid>> m_specialLocalDBgetter = null;

        /// <summary>
        /// Set when the full local load found no objects at all.
        /// </summary>
        protected bool ItemsLessThan10 { get; set; }

        /// <summary>
        /// Takes objects read from the local database into the RAM cache as initial loading.
        /// </summary>
        protected virtual void AddContentObjectsToRAMCache(IEnumerable<IWinXContent> contents)
        {
            AddNewContentObjectsToRamCache(contents.ToList(), true);
        }

        /// <summary>
        /// Fills the RAM cache's UID lists from the local database: root and infrastructure objects, objects with
        /// uncommitted changes and documents still to upload.
        /// </summary>
        protected virtual async Task LoadAllUidsFromLocalDatabaseToCache()
        {
            m_ramCache.UidLists.AddRootObjects((await m_contentDatabaseService.LoadRootObjectUIDs()).ToArray());
            m_ramCache.UidLists.AddInfrastructureObjects((await m_contentDatabaseService.LoadInfrastructureObjectUIDs()).ToArray());
            m_ramCache.UidLists.AddChangedObjects((await m_contentDatabaseService.LoadUncommittedObjectUIDs()).ToArray());
            m_ramCache.UidLists.AddDocumentsToUpload((await m_contentDatabaseService.LoadUncommittedDocumentUIDs()).ToArray());
        }

        /// <summary>
        /// Loads the top content levels, the root and infrastructure objects named in the UID lists, from the local
        /// database into the RAM cache; the levels below follow on demand.
        /// </summary>
        protected virtual async Task LoadContentLevelsFromLocalDatabaseToCache()
        {
            var uids = m_ramCache.UidLists.RootObjects.Union(m_ramCache.UidLists.InfrastructureObjects).ToArray();
            var objects = await m_contentDatabaseService.LoadContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(), uids);
            AddNewContentObjectsToRamCache(objects, true);
        }

        /// <summary>
        /// Takes contents the service sent into the RAM cache (replacing cached ones when asked), applies their
        /// relations and stores them locally. Contents and relations not given are those of the result.
        /// </summary>
        protected virtual async Task UpdateCacheFromServiceContents(IList<IServiceContent> contents, SyncHandlerGetContentLevelsResult result, bool replaceCached, IList<IServiceRelation> relations)
        {
            if (contents == null && result != null && result.Results != null)
                contents = result.Results.Contents;
            if (relations == null && result != null && result.Results != null)
                relations = result.Results.Relations;

            IList<IWinXContent> changedContentObjects = new List<IWinXContent>();
            if (contents != null)
            {
                foreach (IServiceContent serviceContent in contents)
                {
                    var content = serviceContent != null ? serviceContent.Content as IWinXContent : null;
                    if (content != null && !serviceContent.IsDeleted)
                    {
                        ProcessWinXContentUpdate(content);
                        changedContentObjects.Add(content);
                    }
                }
            }

            if (replaceCached)
                AddOrReplaceContentObjectsToRamCache(changedContentObjects);
            else
                AddNewContentObjectsToRamCache(changedContentObjects);
            changedContentObjects = ProcessWinXRelationsUpdate(changedContentObjects, relations);

            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.SaveContentObjects(changedContentObjects);
            }
        }

        /// <summary>
        /// The cached objects with the given UIDs.
        /// </summary>
        protected virtual IList<IWinXContent> GetContentListForUIDs(IList<Guid> uids)
        {
            return m_ramCache.ContentObjects.GetContentObjects(uids);
        }
    }
}
