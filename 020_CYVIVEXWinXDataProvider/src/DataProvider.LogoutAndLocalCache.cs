#define USE_LOCALDB
#define USE_DOCSTORE
#define USE_DELETEFILES

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.DataProvider.Interfaces;
using CYVIVEX.WinX.Library;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.LiveValues;
using CYVIVEX.WinX.SyncHandler;

namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {
        public static readonly int DATBASE_TIMEOUT_ON_LOGOUT = 60000;
        private static string NEW_OBJECT_NAME = "NEW";

        public event DataUpdateHandler ContentObjectSubmitted;
        public event DataUpdateHandler DocumentUploaded;
        public event DataUpdateHandler SynchronisationError;

        #region private methods

        #region Logout
#if USE_DELETEFILES
        public async Task LogOut(Boolean includeDocumentFiles)
        {
            if (UseLocalContentDatabase)
            {
                m_contentDatabaseService.ClearDatabase();
            }

            ClearRAMCache();

            if (UseDocumentStorage && includeDocumentFiles)
            {
                await DocStorage.ClearDocumentStorage(true);
            }
        }

        public async Task ClearLocalData(Boolean includeOfflineDocs)
        {
            if (UseDocumentStorage)
            {
                await DocStorage.ClearDocumentStorage(includeOfflineDocs);
            }
        }
#endif

        #endregion

        private void OnDatabaseUpgradeTaskCompleted(Task<Boolean> t)
        {
            OnDatabaseUpgraded(t.Result);
        }

        public async Task LoginAsync(String loginName,String profile,String masterDatabseName)
        {
            if (UseLocalContentDatabase)
            {
                Boolean upgrade= await m_contentDatabaseService.MountOrCreateDatabase(loginName, profile, masterDatabseName);
                Stopwatch w = new Stopwatch();
                w.Start();
                IMetaDefinitionStorage metaStorage = m_ramCache.MetaDefinitions;
                IList<IMetaDefinition> x = await m_contentDatabaseService.LoadMetadefinitions();
                metaStorage.AddNewMetaDefinitions(x);
                metaStorage = null;
                x = null;
                w.Stop();
                LoggingHub.Log(this, "MetaDefinitions: " + w.ElapsedMilliseconds, LogLevel.Debug);
                w.Restart();
                await LoadInitialDataFromLocalDatabaseToCache();
                w.Stop();
                LoggingHub.Log(this, "AllContentObjects: " +w.ElapsedMilliseconds, LogLevel.Debug);
            }
            else
            {
                throw new InvalidOperationException("Loading data from local db failed as there is no database configured !");
            }
        }

        private int EvaluateNbrOfChangedObjects(SyncHandlerGetContentLevelsResult syncResult)
        {
            int nbrOfObjects = 0;
            if (syncResult != null)
            {
                if (syncResult.Results != null)
                {
                    if (syncResult.Results.Contents != null)
                    {
                        nbrOfObjects = nbrOfObjects + syncResult.Results.Contents.Count;
                    }
                    if (syncResult.Results.Relations != null)
                    {
                        nbrOfObjects = nbrOfObjects + syncResult.Results.Relations.Count;
                    }
                }
            }
            return nbrOfObjects;
        }

        private void OnInfrastructureUpdated(object sender, SyncHandlerGetContentLevelsResult syncResult)
        {
            if (InfrastructureUpdated != null)
            {
                InfrastructureUpdated(sender, EvaluateNbrOfChangedObjects(syncResult));
            }
        }

        private void OnRootObjectsUpdated(object sender, SyncHandlerGetContentLevelsResult syncResult)
        {
            if (RootObjectsUpdated != null)
            {
                RootObjectsUpdated(sender, EvaluateNbrOfChangedObjects(syncResult));
            }
        }

        private void OnContentLevelsUpdated(object sender, SyncHandlerGetContentLevelsResult syncResult)
        {
            if (ContentLevelsUpdated != null)
            {
                ContentLevelsUpdated(sender, EvaluateNbrOfChangedObjects(syncResult));
            }
        }
        private void OnContentObjectSubmitted(object sender, SyncHandlerUpdateResult syncResult)
        {
            if (syncResult != null && syncResult.Results != null && ContentObjectSubmitted != null)
            {
                try
                {
                    ContentObjectSubmitted(sender, syncResult.Results.Count);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("DataProvider.ContentObjectSubmitted: " + e.Message);
                }
            }
        }

        private void OnDocumentUploaded(object sender, SyncHandlerUploadDocumentResult syncResult)
        {
            if (DocumentUploaded != null)
            {
                int eventArgs = 0;
                if (syncResult != null)
                {
                    if (syncResult.Result != null)
                    {
                        eventArgs = 1;
                    }
                }
                try
                {
                    DocumentUploaded(sender, eventArgs);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("DataProvider.DocumentUploaded: " + e.Message);
                }
            }
        }

        private void OnSynchronisationError(object sender)
        {
            if (SynchronisationError != null)
            {
                SynchronisationError(sender, 0);
            }
        }
        #endregion

        #region protected methods
        protected virtual ILiveValueDataProvider CreateLiveValueDataProviderInstance()
        {
            if (m_liveValueSyncHandler == null)
            {
                if (m_currentSyncHandlerSettings != null)
                {

                    m_liveValueSyncHandler = new SyncHandler.SyncHandler(m_currentSyncHandlerSettings, m_objectFactory, false);
                    ((SyncHandler.SyncHandler)m_liveValueSyncHandler).DEBUG_ID = "LiveValues";
                    DoLiveValueDataProviderLogin();
                }
                else
                {
                    m_liveValueSyncHandler = null;
                }
            }
            else
            {
                if (m_currentSyncHandlerSettings != null)
                {

                    m_liveValueSyncHandler.Initialize(m_currentSyncHandlerSettings, m_objectFactory, false);
                    DoLiveValueDataProviderLogin();
                }
                else
                {
                    m_liveValueSyncHandler = null;
                }
            }
            return new LiveValueDataProvider(m_liveValueSyncHandler);
        }

        private void DoLiveValueDataProviderLogin()
        {
            if (m_liveValueSyncHandler != null)
            {
                try
                {
                    m_liveValueSyncHandler.Login(Kernel.Kernel.AuthenticationManager.UserCredentials.Credentials, Kernel.Kernel.AuthenticationManager.UserCredentials.IsTeam);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region public methods

        public virtual ILiveValueDataProvider GetLiveValueDataProvider()
        {
            if (m_liveValueProvider == null)
            {
                m_liveValueProvider = CreateLiveValueDataProviderInstance();
            }
            else if (m_liveValueSyncHandler != null && m_liveValueSyncHandler.State != TaskExecutionState.IDLE)
            {
                DoLiveValueDataProviderLogin();
            }
            //else we can reuse the already created instance
            return m_liveValueProvider;
        }

        private void RemoveFromObjectHierarchy(IWinXContent content, ref List<IWinXContent> orphandChilds)
        {
            if (content != null)
            {
                if (orphandChilds == null)
                {
                    throw new ArgumentNullException("orphand childs collection must not be null");
                }
                ServiceGuid contentGuid = new ServiceGuid(content.UID, false);

                //for each child:
                //  - remove content from child.parents. If no parents remaining and child is no root object, add child to orphandsChilds collection
                //  - recursivly remove childs from it's childs     !!! must not be objects always origin from the same parent !!!)
                foreach (ServiceGuid childGuid in content.ChildUIDs)
                {
                    IWinXContent child = m_ramCache.ContentObjects.GetContentObject(childGuid.Guid);
                    if (child != null)
                    {
                        child.ParentUIDs.Remove(contentGuid);
                        if (child.ParentUIDs.Count == 0 &&
                            !m_ramCache.UidLists.RootObjects.Contains(child.UID) &&
                            !m_ramCache.UidLists.InfrastructureObjects.Contains(child.UID))
                        {
                            //orphand could happen
                            orphandChilds.Add(child);     //add for local db delete
                            RemoveFromObjectHierarchy(child, ref orphandChilds);    //recursive
                        }
                    }
                }
            }
        }

        private void DeleteContentObjectsFromLocalCache(List<IWinXContent> objectsToDelete)
        {
            if (objectsToDelete != null)
            {
                List<Guid> uids = new List<Guid>();
                foreach (IWinXContent item in objectsToDelete)
                {
                    uids.Add(item.UID);
                    m_ramCache.ContentObjects.RemoveContentObject(item.UID);
                    m_ramCache.UidLists.RemoveChangedObjects(item.UID);
                    m_ramCache.UidLists.RemoveCreatedObjects(item.UID);
#if USE_DOCSTORE
                    m_ramCache.UidLists.RemoveDocumentsToStore(item.UID);
                    m_ramCache.UidLists.RemoveDocumentsToUpload(item.UID);
#if USE_DELETEFILES
                    DocStorageType storeType = DocIsProtected(item) ? DocStorageType.PROTECTED : DocStorageType.UNSPECIFIED;
                    //remove file async
                    try
                    {
                        if (IsFileDocumentObject(item) && UseDocumentStorage)
                        {
                            Task.Run(() => DocStorage.RemoveCopyForEdit(GetDocumentInfo(item)));
                        }
                    }
                    catch (Exception)
                    {
                    }
#endif //USE_DELETEFILES
#endif //USE_DOCSTORE
                }
#if USE_LOCALDB
                if (UseLocalContentDatabase)
                {
                    m_contentDatabaseService.RemoveContentObjects(uids.ToArray());
                }
#endif //USE_LOCALDB
            }
        }

        public bool RemoveFromLocalCache(IWinXContent content)
        {
            if (content != null)
            {
                List<IWinXContent> orphandChilds = new List<IWinXContent>();

                RemoveFromObjectHierarchy(content, ref orphandChilds);

                if (!orphandChilds.Contains(content))
                {
                    orphandChilds.Add(content);
                }

                DeleteContentObjectsFromLocalCache(orphandChilds);

                //clear all parent relations
                foreach (IServiceGuid parentGuid in content.ParentUIDs)
                {
                    ModifyRelationData(parentGuid.Guid, content.UID, true, true);
                }
                content.ParentUIDs.Clear();

#if USE_DOCSTORE
                if (UseDocumentStorage)
                {
                    if (DocStorage.GetChangedDocuments().Contains(content.UID)) DocStorage.RemoveCopyForEdit(GetDocumentInfo(content));
                }
#endif //USE_DOCSTORE

                OnContentInvalidated(this, new DataProviderContentResult() { ContentType = ContentType.ALL_CONTENTS, LoadData = false, ResultList = orphandChilds });
                return true;
            }
            else return false;
        }

        public Boolean RevertLocalChanges(IWinXContent content)
        {
            bool result = true;
            if (content != null)
            {
                if (content.IsNewContentUI || content.IsNewInstance)
                {
                    RemoveFromLocalCache(content);
                }
                else
                {
                    foreach (IProperty p in content.PropertyValues())
                    {
                        result &= p.ResetValues();
                    }
                    content.IsDeleted = false;
                    m_ramCache.UidLists.RemoveChangedObjects(content.UID);
                    List<IWinXContent> contentList = new List<IWinXContent>() { content };
#if USE_LOCALDB
                    if (UseLocalContentDatabase)
                    {
                        m_contentDatabaseService.SaveContentObjects(contentList);
                    }
#endif
#if USE_DOCSTORE
                    if (UseDocumentStorage)
                    {
                        if (DocStorage.GetChangedDocuments().Contains(content.UID)) DocStorage.RemoveCopyForEdit(GetDocumentInfo(content)).ContinueWith((continuation) =>
                        {
                            OnContentChanged(this, new DataProviderContentResult() { ContentType = ContentType.ALL_CONTENTS, LoadData = false, ResultList = contentList });
                        });
                        OnContentChanged(this, new DataProviderContentResult() { ContentType = ContentType.ALL_CONTENTS, LoadData = false, ResultList = contentList });
                    }
                    else
                    {
                        OnContentChanged(this, new DataProviderContentResult() { ContentType = ContentType.ALL_CONTENTS, LoadData = false, ResultList = contentList });
                    }
#endif
                }
                OnContentSyncStateChanged(new List<IWinXContent> { content }, false);
            }
            return result;
        }

        public Boolean Delete(IWinXContent content)
        {
            if (content != null)
            {
                if (content.IsNewInstance || content.IsNewContentUI)
                {
                    return RemoveFromLocalCache(content);
                }
                else
                {
                    content.IsDeleted = true;
                    return CommitChangedContent(new List<IWinXContent> { content });
                }
            }
            else return false;
        }
        #endregion

        #region Events

        public event ContentChangedHandler ContentInvalidated;

        protected virtual void OnContentInvalidated(object sender, IDataProviderResult e)
        {
            DataProviderContentResult result = e as DataProviderContentResult;
            if (result != null && result.ResultList != null)
            {
                foreach (IWinXContent item in result.ResultList)
                {
                    if (item != null) item.OnContentDeleted();
                }
            }

            if (ContentInvalidated != null)
            {
                try
                {
                    ContentInvalidated(sender, e);
                }
                catch (Exception exception)
                {
                    Debug.WriteLine("DataProvider.ContentInvalidated: " + exception.Message);
                }
            }
        }

        private void OnContentSyncStateChanged(IList<IWinXContent> list, Boolean outOfSync)
        {
            if (list != null)
            {
                foreach (IWinXContent winxContent in list)
                {
                    if (winxContent != null) winxContent.OnContentSyncStateChanged(outOfSync);
                }
            }
        }

        protected void OnContentSynced(SyncHandlerResult syncResult)
        {
            if (syncResult != null && syncResult.Error == null)
            {
                IList<IWinXContent> contents = new List<IWinXContent>();
                if (syncResult is SyncHandlerGetContentLevelsResult)
                {
                    SyncHandlerGetContentLevelsResult result = syncResult as SyncHandlerGetContentLevelsResult;
                    if (result.Results != null && result.Results.Contents != null)
                    {
                        foreach (IServiceContent content in result.Results.Contents)
                        {
                            if (content != null && content.Content is IWinXContent) contents.Add(content.Content as IWinXContent);
                        }
                        IWinXContent startingPoint = GetLocalContentObject(result.StartingPoint);
                        if (startingPoint != null && !contents.Contains(startingPoint)) contents.Add(startingPoint);
                    }
                }
                if (syncResult is SyncHandlerUpdateResult)
                {
                    SyncHandlerUpdateResult result = syncResult as SyncHandlerUpdateResult;
                    if (result.OldContent != null)
                    {
                        foreach (IContent item in result.OldContent)
                        {
                            if (item is IWinXContent) contents.Add(item as IWinXContent);
                        }
                    }
                }
                OnContentSyncStateChanged(contents, false);
            }
        }

        public event DatabaseStateChangedHandler DatabaseStateChanged;

        private void OnDatabaseStateChanged(bool writeBusy)
        {
            DatabaseStateChangedHandler eventHandler = DatabaseStateChanged;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(writeBusy);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("DataProvider.OnDatabaseStateChanged: " + e.Message);
                }
            }
        }

        public event InitializationChangedHandler InitializationChanged;

        private void OnInitializationChanged(bool initializing)
        {
            m_initializing = initializing;
            if (!initializing)
            {
                FinishConnection(true);

            }
            if (InitializationChanged != null)
            {
                try
                {
                    InitializationChanged(this, m_initializing);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("DataProvider.OnInitializationChanged: " + e.Message);
                }
            }
        }
        #endregion
        #region IDataProvider Members

        public virtual Boolean Initializing => m_initializing;

        public IDocumentStorage DocStorage
        {
            get { return m_docStorage; }
            private set { m_docStorage = value; }
        }

        #region properties

        public SyncMode[] AvailableSyncModes
        {
            get
            {
                if ((m_currentSyncHandlerSettings != null) && (m_availableSyncModes == null))
                {
                    InitializeAvailableSyncModes(m_currentSyncHandlerSettings);
                }
                return m_availableSyncModes;
            }
            set
            {
                m_availableSyncModes = value;
            }
        }

        private void InitializeAvailableSyncModes(ISyncHandlerSettings settings)
        {

        }
        #endregion

        #endregion


        #region DataStorage

        private class MetaDefsUpdateArgs : IMetaDefsUpdateEventArgs
        {
            public MetaDefsUpdateStatus Status { get; internal set; }

        }

        #region IContentStorage Members

        public void RemoveFromNewFiles(Guid uid, string fileExtension)
        {
            DocStorage.RemoveFromNewFiles(uid.ToString() + "." + fileExtension.TrimStart(new char[] { '.' }));
        }
        #endregion

        #endregion
    }
}
