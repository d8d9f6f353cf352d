/*
 * Sets up the connection, looks up objects by id, renames temporary objects, commits uncommitted
 * content and handles file documents for the data provider. EstablishConnection rebuilds the RAM
 * cache, may fill it from the local database, then compares cached meta definitions with those
 * from the sync handler. On a mismatch it either reports a failure event or clears and refills the
 * cache and database. Committing loads uncommitted items from the content database, stores new
 * instances locally and, in LazyUpdateOnCommit mode, sends every item through the sync handler.
 * The document methods do nothing unless the object is a file document and document storage is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Static.Utils.Contract.Exceptions;
using CYVIVEX.WinX.DataProvider.Classes.ContentCache;
using CYVIVEX.WinX.DataProvider.Classes.ContentCacheTree;
using CYVIVEX.WinX.DataProvider.Classes.ContentFactory;
using CYVIVEX.WinX.DataProvider.Classes.Loader;
using CYVIVEX.WinX.DataProvider.Classes.SearchService;
using CYVIVEX.WinX.DataProvider.Classes.SortService;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Classes.DataContext;
using CYVIVEX.WinX.Library.Classes.LoaderStrategy;
using CYVIVEX.WinX.Library.Classes.ResourceCache;
using CYVIVEX.WinX.Library.Classes.Service;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.Content.Item;
using CYVIVEX.WinX.UtilityLibrary.Native;
using CYVIVEX.WinX.UtilityLibrary.Utilities;

namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {

        /// <summary>
        /// Moves a new, unsaved object to a different id. The target id must be unknown, or held by
        /// a new instance that is not marked deleted. The source must exist and be a new instance.
        /// Listeners then get a Rename update that carries the prior state.
        /// </summary>
        public bool RenameObjectGUID(Guid fromGuid, Guid toGuid)
        {
            var toNode = m_ramCache.Tree.GetNodeById(toGuid);
            if (toNode != null)
            {
                var toObject = m_ramCache.Tree.LoadObjectFromTree(toNode);
                // For example, a target id that belongs to an already saved object, or to one
                // marked deleted, blocks the rename.
                if (!toObject.IsNewInstance || toObject.IsMarkedAsDeleted)
                    return false;
            }

            var fromNode = this.m_ramCache.Tree.GetNodeById(fromGuid);
            if (fromNode == null)
                return false;

            var fromObject = this.m_ramCache.Tree.LoadObjectFromTree(fromNode);
            if (!fromObject.IsNewInstance)
                return false;

            // after all parameter gathering we have now all informations to
            // rename a temporary object

            // do rename
            System.Diagnostics.Debug.Assert(fromObject is CYVIVEX.Content.Items2.BaseContent);
            CYVIVEX.Content.Items2.BaseContent bc = (CYVIVEX.Content.Items2.BaseContent)fromObject;
            // Created before SetUID so that listeners get it as OldState alongside the renamed
            // object.
            var oldObject = new CYVIVEX.Content.Items2.BaseContentStateMock(bc);

            bc.SetUID(toGuid);

            // Registers the object in the tree again under its new id.
            m_ramCache.Tree.AddObjectToTree(bc, this.m_ramCache);

            var contentstate = new ContentStateUpdate() { Object = bc, OldState = oldObject, UpdateKind = UpdateKind.Rename };

            this.OnContentStateUpdate(contentstate);

            return true;
        }

        /// <summary>
        /// Returns false only when fetching meta definitions from the sync handler throws. A
        /// mismatch with uncommitted changes still returns true and is reported through
        /// OnMetaDefinitionsUpdated.
        /// </summary>
        public async Task<bool> EstablishConnection(string userName, string profile, SyncMode initialSyncMode, string masterDatabaseName)
        {
            this.ProfileName = profile;

            // Replaces the cache and its managers on every call, so the local database load below
            // fills a fresh cache.
            this.InitRAMCache();

            if (this.UseLocalContentDatabase)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // The initializing state is raised only when loading from the local database.
                this.OnInitializationChanged(true);   // starts IsInitializing state!

                await this.LoadDataFromLocalDB(userName, profile, masterDatabaseName);

                stopwatch.Stop();
                LoggingHub.Log(this, string.Format("EstablishConnection - LoadFromLocalDB took {0} ms.", stopwatch.ElapsedMilliseconds));
                stopwatch = null;
            }

            if (this.UseDocumentStorage)
            {
                await this.DocStorage.CheckForChangedDocuments();
            }


            this.SyncMode = initialSyncMode;

            bool metaDefAreEqual = true;
            IList<IMetaDefinition> webServiceMetaDefs = null;


            // With sync off, or with no sync handler (which gives null definitions),
            // metaDefAreEqual stays true and the existing cache is kept.
            if (this.SyncMode != SyncMode.Off)
            {
                try
                {
                    webServiceMetaDefs = this.m_syncHandler == null ? null : this.m_syncHandler.GetMetaDefinitions();
                }
                catch (Exception)
                {
                    return false;
                }

                // Meta Definition Check
                if (webServiceMetaDefs != null)
                    metaDefAreEqual = MetaDefinitionComparer.AreEqual(this.m_ramCache.MetaDefinitions.GetMetaDefinitions(), webServiceMetaDefs); // true is good!
            }

            if (!metaDefAreEqual)
            {
                // if we have uncommitted changes in our cache by the user we cant remove the cache.
                // therefore we cant proceed with updating the metadefs.
                // so we need to raise an event to inform the front end app of this failure.

                bool uncommittedChanges = await this.HasUncommittedChanges();

                if (uncommittedChanges)
                    this.OnMetaDefinitionsUpdated(this, MetaDefsUpdateStatus.FailedWithUncommittedChanges);
                else
                {
                    // otherwise we are fine
                    // clear cache
                    await this.ClearLocalCache(false);



                    // The cache was cleared just above, so the server definitions become the only
                    // ones in RAM. They are then written to the mounted or newly created database,
                    // so both stores agree.
                    this.m_ramCache.MetaDefinitions.AddNewMetaDefinitions(webServiceMetaDefs);

                    if (this.UseLocalContentDatabase)
                    {
                        await this.m_contentDatabaseService.MountOrCreateDatabase(userName, profile, masterDatabaseName);

                        this.m_contentDatabaseService.SaveMetadefinitions(webServiceMetaDefs);
                    }



                    this.OnMetaDefinitionsUpdated(this, MetaDefsUpdateStatus.SuccessfullyUpdated);


                }
            }

            // Full DB Object Load
            if (this.UseLocalContentDatabase)
                this.RunLoadFullDataFromLocalDBAsync();

            // ObjectFactory ContentMetaDefs zuweisen
            if (this.m_objectFactory != null)
                ((DataServiceObjectFactory)this.m_objectFactory).SetMetadefinitions(this.m_ramCache.MetaDefinitions.GetMetaDefinitions());

            // reset event thrown flag
            this.EventForCurrentLoginThrownOnce = false;

            return true;
        }

        /// <summary>
        /// Each call builds a new cache, object factory and managers, all bound to this provider.
        /// Any previous instances are dropped.
        /// </summary>
        private void InitRAMCache()
        {
            this.m_ramCache = new RamCache(this);
            this.m_objectFactory = new DataServiceObjectFactory(this);

            // init managers
            this.m_propertyValueSpaceManager = new PropertyValueSpaceManager(this);
            this.m_metaKeyManager = new MetaKeyManager(this);
            this.m_metaDefinitions = new MetaDefinitions(this);
        }

        public async Task SaveAll()
        {
            var all = m_ramCache.Tree.GetAllChildNodes();

            List<IWinXContent> contentItems = new List<IWinXContent>();


            await this.SaveUncommitedContentItems(contentItems);
        }




        /// <summary>
        /// Guid.Empty yields a new item from ItemLayerFactory that is not cached. Any other id is
        /// looked up in the object cache first, then loaded from the tree and added to the cache,
        /// so later calls find it there.
        /// </summary>
        public IWinXContent LoadById(Guid obid)
        {

            if (obid == Guid.Empty)
                return ItemLayerFactory.CreateContentItem();

            IWinXContent obj = this.m_ramCache.FindObjectById(obid);

            if (obj == null)
            {
                var node = this.m_ramCache.Tree.GetNodeById(obid);
                obj = this.m_ramCache.Tree.LoadObjectFromTree(node);

                this.m_ramCache.AddObjectToCache(obj);
            }

            return obj;

        }


        public event EventHandler<SearchResultEventArgs> QueryAsyncResult;

        public event EventHandler<SearchFinishedEventArgs> QueryAsyncDone;

        public event EventHandler<SortResultEventArgs> SortAsyncResult;
        public event EventHandler<SortFinishedEventArgs> SortAsyncDone;


        /// <summary>
        /// True when the content database lists uncommitted object ids, or when document storage is
        /// on and has changed documents. Without a content database it returns false, and document
        /// storage is not consulted.
        /// </summary>
        public async Task<bool> HasUncommittedChanges()
        {
            if (this.m_contentDatabaseService != null)
            {
                var temp = await this.m_contentDatabaseService.LoadUncommittedObjectUIDs();

                if ((temp != null && temp.Count > 0) || (this.UseDocumentStorage && this.DocStorage.GetChangedDocuments().Count > 0))
                    return true;
                else return false;
            }

            return false;
        }



        /// <summary>
        /// The public overload always passes false.
        /// </summary>
        public async Task ClearLocalCache()
        {
            await this.ClearLocalCache(false);
        }

        /// <summary>
        /// Returns false for non-file objects or when document storage is off. Otherwise it returns
        /// the result of creating an edit copy.
        /// </summary>
        public async Task<bool> WriteOnServerChanged(IWinXContent documentObject)
        {
            if (!this.IsFileDocumentObject(documentObject) || !this.UseDocumentStorage)
            {
                return false;
            }
            else
            {
                return await this.DocStorage.CreateCopyForEdit(this.GetDocumentInfo(documentObject));
            }
        }

        /// <summary>
        /// Removes the edit copy that WriteOnServerChanged created. For non-file objects or with
        /// document storage off it does nothing.
        /// </summary>
        public async Task UnlockEditing(IWinXContent documentObject)
        {
            if (!this.IsFileDocumentObject(documentObject) || !this.UseDocumentStorage)
            {

            }
            else
            {
                await this.DocStorage.RemoveCopyForEdit(this.GetDocumentInfo(documentObject));
            }
        }

        /// <summary>
        /// The result comes directly from DocStorage for the object's document info.
        /// </summary>
        public async Task<bool> HasServerDocumentChanged(IWinXContent documentObject)
        {
            // check if doc has changed.

            return await this.DocStorage.CheckIsDocumentChanged(this.GetDocumentInfo(documentObject));

        }


        /// <summary>
        /// Only new instances are written to document storage and saved locally. The full list goes
        /// to the sync handler in LazyUpdateOnCommit mode. A missing handler is reported as a lost
        /// connection.
        /// </summary>
        async Task SaveUncommitedContentItems(IList<IWinXContent> contentItems)
        {
            List<IWinXContent> newContentItems = new List<IWinXContent>(contentItems.Where(x => x.IsNewInstance));

            // a) we have to save it in the database
            foreach (var item in newContentItems)
            {
                // The document is written before the object is saved, and NotifyDataSaved runs
                // only after both awaits finish.
                await this.WriteDocumentObject(item);

                await SaveObject(item);
                item.NotifyDataSaved();
            }

            if (this.SyncMode == SyncMode.LazyUpdateOnCommit)
            {
                // Service Zugang immer über IDataServiceRequest

                if (this.m_syncHandler != null)
                {
                    System.Diagnostics.Debug.WriteLine("SERVICE.SaveAsync");
                    var resultData = await this.m_syncHandler.SaveUncommitedContentItems(contentItems);




                    // Temporary objects in the RAM cache are swapped for the ones the service
                    // returned.
                    this.m_ramCache.ReplaceTempObjects(resultData);


                }
                else
                {
                    this.OnConnectionChanged(false);
                }


            }
        }

        /// <summary>
        /// Without a content database there is nothing to load uncommitted items from, so it only
        /// logs.
        /// </summary>
        public async Task CommitChanges()
        {
            if (this.m_contentDatabaseService != null)
            {
                var uncommitedDocs = new List<IWinXContent>(await this.m_contentDatabaseService.LoadUncommittedContentItems(this.ObjectFactory, false));

                await this.SaveUncommitedContentItems(uncommitedDocs);
            }
            else
            {
                LoggingHub.Log(this, "No ContentDatabase available .. can't commit changes!");
            }
        }



        #region Document handling
        /// <summary>
        /// Writes the document content for file objects when document storage is on.
        /// </summary>
        public async Task WriteDocumentObject(IWinXContent documentObject)
        {
            if (!IsFileDocumentObject(documentObject) || !this.UseDocumentStorage)
                return;

            // save to the document storage
            await this.DocStorage.WriteData(documentObject);
        }

        /// <summary>
        /// empty body if not file. deletes the document of a document object.
        /// </summary>
        /// <param name="documentObject"></param>
        /// <returns></returns>
        public async Task RemoveDocument(IWinXContent documentObject)
        {
            if (!IsFileDocumentObject(documentObject) || !this.UseDocumentStorage)
                return;

            // Called once with false and once with true for the same document info.
            await this.DocStorage.DeleteDocument(this.GetDocumentInfo(documentObject), false);
            await this.DocStorage.DeleteDocument(this.GetDocumentInfo(documentObject), true);

        }

        #endregion
    }
}
