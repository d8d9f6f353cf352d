namespace CYVIVEX.WinX.DataProvider.Classes.RamCache
{
    using CYVIVEX.WinX.DataProvider.Interfaces;
    using System;
    using System.Collections.Generic;
    using CYVIVEX.WinX.Library.Interfaces;
    using CYVIVEX.WinX.Library.Classes;

    /// <summary>
    /// Klasse stellt Listen mit den durch den Datenprovider verwalteten Content-Objekten zur Verfügung. 
    /// Hierbei geht es um: 
    /// - neu angelegte Content-Objekte aus der Anwendung, die in der Quelle neuangelegt werden müssen (createdObjectsUIDs)
    /// - geänderte Content-Objekte aus der Anwendung, die in der Quelle aktualisiert werden müssen (changedObjectsUIDs)
    /// - neu hinzugefügte Root-Objekte, die im Storage zu den Root-Objekten des Datenproviders hinzugefügt werden müssen. 
    /// Diese könne auch in der Anwendugn wieder entnommen weden, sofern sie vom Anwender entfernt werden. (rootObjectsUIDs)
    /// </summary>
    public class UIDLists : IUIDLists
    {
        /// <summary>
        /// Each set is also its own lock object. Add, remove, read and clear on one set are
        /// serialised against each other, but not against other sets.
        /// </summary>
        private UIDSet changedObjects;
        private UIDSet createdObjects;
        private UIDSet infrastructure;
        private UIDSet rootObjects;
        private UIDSet uncommittedDocuments;
        private UIDSet unsavedDocuments;


        #region Special Members

        /// <summary>
        /// Konstruktor
        /// </summary>
        public UIDLists()
        {
            // The sets are assigned through the private setters here only; those setters take no
            // lock, so replacing a set after construction would not be synchronised with readers.
            this.ChangedObjects = new UIDSet();
            this.CreatedObjects = new UIDSet();
            this.InfrastructureObjects = new UIDSet();
            this.RootObjects = new UIDSet();
            this.DocumentsToUpload = new UIDSet();
            this.DocumentsToStore = new UIDSet();
            this.OpenTasks = new Dictionary<Guid, TaskInfo>();
        }

        #endregion Special Members

        #region private methods

        /// <summary>
        /// A null or empty array is ignored. Adding a UID that is already present leaves the set
        /// unchanged, so repeated marking is harmless.
        /// </summary>
        private void InternalAddUids(UIDSet set, params Guid[] uids)
        {
            if (uids != null && uids.Length != 0)
            {
                // Locks the set instance itself, the same object the getters and ClearAllUIDLists
                // lock on.
                lock (set)
                {
                    foreach (var uid in uids)
                    {
                        set.Add(uid);
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty array is ignored, and removing a UID that is not in the set does
        /// nothing.
        /// </summary>
        private void InternalRemoveUids(UIDSet set, params Guid[] uids)
        {
            if (uids != null && uids.Length != 0)
            {
                lock (set)
                {
                    foreach (var uid in uids)
                    {
                        set.Remove(uid);
                    }
                }
            }
        }

        #endregion

        #region geänderte Objekte

        /// <summary>
        /// Property liefert eine Liste mit den UIDs aller Contentobjekte, die zwar seit dem letzen Sync in der Quelle 
        /// bekannt, aber durch die Anwendung geändert worden sind. Diese müssen im Zuge eines Syncs aktualisiert werden. Kopie!
        /// </summary>
        public UIDSet ChangedObjects
        {
            // Returns a snapshot taken under the lock. Callers may iterate or change it freely,
            // but it does not follow later adds or removes, and changing it does not affect this
            // list.
            get 
            {
                // Copying under the lock keeps the copy from seeing a set being changed halfway
                // through an Add or Remove.
                lock (this.changedObjects)
                {
                    return new UIDSet(this.changedObjects);
                }
            }
            private set
            {
                this.changedObjects = value;
            }
        }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den geänderten Content-UIDs (changedObjectsUIDs) hinzu.
        /// </summary>
        /// <param name="uids"></param>
        public void AddChangedObjects(params Guid[] uids)
        {
            this.InternalAddUids(this.changedObjects, uids);
        }

        /// <summary>
        /// Entfernt die übergenenen UIDs von den geänderten Content-UIDs (changedObjectsUIDs)
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveChangedObjects(params Guid[] uids)
        {
            this.InternalRemoveUids(this.changedObjects, uids);
        }

        #endregion

        #region neue Objekte

        /// <summary>
        /// Property liefert eine Liste mit den UIDs aller Contentobjekte, die in der Anwendung neu angelegt wurden und 
        /// im Zuge des Syncs im Storage angelegt werden müssen. Kopie!
        /// </summary>
        public UIDSet CreatedObjects
        {
            get 
            {
                lock (this.createdObjects)
                {
                    return new UIDSet(this.createdObjects);
                }
            }
            private set
            {
                this.createdObjects = value;
            }
        }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den neu angelegten Content-UIDs (createdObjectsUIDs) hinzu.
        /// </summary>
        /// <param name="uids"></param>
        public void AddCreatedObjects(params Guid[] uids)
        {
            this.InternalAddUids(this.createdObjects, uids);
        }

        /// <summary>
        /// Entfernt die übergebenen UIDs von den neu angelegten Content-UIDs (createdObjectsUID)
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveCreatedObjects(params Guid[] uids)
        {
            this.InternalRemoveUids(this.createdObjects, uids);
        }

        #endregion

        #region InfrastructureObjectsUIDs

        /// <summary>
        /// Liefert eine Liste mit UIDs von Content-Objekten, die benötigt werden um die Infrastruktur der Anwendung 
        /// zu gewährleisten, bei dieser Liste handelt es sich um eine Kopie.
        /// </summary>
        public UIDSet InfrastructureObjects
        {
            get 
            { 
                lock (this.infrastructure)
                {
                    return new UIDSet(this.infrastructure);
                }
            }
            private set
            {
                this.infrastructure = value;
            }
        }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den Infrastruktur Content-UIDs (infrastructureObjectsUIDs) hinzu.
        /// </summary>
        /// <param name="uids"></param>
        public void AddInfrastructureObjects(params Guid[] uids)
        {
            this.InternalAddUids(this.infrastructure, uids);
        }

        /// <summary>
        /// Entfernt die übergenenen UIDs von den Infrastruktur Content-UIDs (InfrastructureObjectsUIDs)
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveInfrastructureObjects(params Guid[] uids)
        {
            this.InternalRemoveUids(this.infrastructure, uids);
        }
        #endregion

        #region neue/ gelöschte RootObjekte

        /// <summary>
        /// Liefert eine Liste mit den UIDs der Root-Content-Objekte. Diese Liste wird benötigt, wenn im Zuge eines Syncs 
        /// Root-Objekte in die Anwendung gezogen werden.
        /// </summary>
        public UIDSet RootObjects
        {
            // The copy is made under the same lock as Add and Remove, so it holds either all or
            // none of the UIDs from one call.
            get 
            { 
                lock (this.rootObjects)
                {
                    return new UIDSet(this.rootObjects);
                }
            }
            private set
            {
                this.rootObjects = value;
            }
        }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den RootObjekt-UIDs (RootObjectsUIDs) hinzu.
        /// </summary>
        /// <param name="uids"></param>
        public void AddRootObjects(params Guid[] uids)
        {
            this.InternalAddUids(this.rootObjects, uids);
        }

        /// <summary>
        /// Entfernt die übergenenen UIDs von den RootObjekt-UIDs (RootObjectsUIDs)
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveRootObjects(params Guid[] uids)
        {
            this.InternalRemoveUids(this.rootObjects, uids);
        }

        #endregion

        #region geänderte Dokumente
        /// <summary>
        /// Liefert eine Liste mit den UIDs der Dokumente, die überarbeitet wurden und im Zuge des Syncs zum Storage gepostet 
        /// werden müssen. Muss via Callback gelöscht werden.
        /// </summary>
        public UIDSet DocumentsToUpload
        {
            get 
            { 
                // The field is called uncommittedDocuments, but it backs DocumentsToUpload.
                lock (this.uncommittedDocuments)
                {
                    return new UIDSet(this.uncommittedDocuments);
                }
            }
            private set
            {
                this.uncommittedDocuments = value;
            }
        }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den Dokument-UIDs, die hochgeladen werden müssen, (documenstToUploadUIDs) hinzu.
        /// </summary>
        /// <param name="uids"></param>
        public void AddDocumentsToUpload(params Guid[] uids)
        {
            this.InternalAddUids(this.uncommittedDocuments, uids);
        }
        
        /// <summary>
        /// Entfernt die übergenenen UIDs von den Dokument-UIDs, die hochgeladen werden müssen, (documenstToUploadUIDs).
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveDocumentsToUpload(params Guid[] uids)
        {
            this.InternalRemoveUids(this.uncommittedDocuments, uids);
        }
        #endregion

        #region geupdatete Dokumente
        /// <summary>
        /// Liefert eine Liste mit den UIDs der Dokumente, die aktualisiert wurden und als Anforderung an den Storage 
        /// gepostet werden müssen. Muss via Callback gelöscht werden.
        /// </summary>
        public UIDSet DocumentsToStore
        {
            get 
            { 
                // The field is called unsavedDocuments, but it backs DocumentsToStore.
                lock (this.unsavedDocuments)
                {
                    return new UIDSet(this.unsavedDocuments);
                }
            }
            private set
            {
                this.unsavedDocuments = value;
            }
        }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den zu speichernden Dokument-UIDs (documenstToStorageUIDs) hinzu.
        /// </summary>
        /// <param name="uids"></param>
        public void AddDocumentsToStore(params Guid[] uids)
        {
            this.InternalAddUids(this.unsavedDocuments, uids);
        }

        /// <summary>
        /// Entfernt die übergenenen UIDs von den zu speichernden Dokument-UIDs (documenstToStorageUIDs).
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveDocumentsToStore(params Guid[] uids)
        {
            this.InternalRemoveUids(this.unsavedDocuments, uids);
        }

        #endregion

        #region OpenTasksUIDs

        private Dictionary<Guid, TaskInfo> openTasks;
        /// <summary>
        /// The dictionary is guarded by a separate lock object rather than itself, because the
        /// setter can replace the dictionary instance.
        /// </summary>
        private object openTasksLocker = new object();

        /// <summary>
        /// Liefert die offenen Tasks, indiziert über ihre Id. Bei dieser Liste handelt es sich um eine Kopie.
        /// </summary>
        public Dictionary<Guid, TaskInfo> OpenTasks
        {
            get 
            { 
                lock (this.openTasksLocker)
                {
                    // A snapshot: task entries added or removed after this call are not reflected.
                    // The TaskInfo objects themselves are shared, not copied.
                    return new Dictionary<Guid, TaskInfo>(this.openTasks);
                }
            }
            private set
            {
                lock (this.openTasksLocker)
                {
                    this.openTasks = value;
                }
            }
        }

        /// <summary>
        /// Raised with ADDED by AddOpenTasks and with COMPLETED by RemoveOpenTasks and
        /// ClearOpenTasksList, always while the task lock is held.
        /// </summary>
        public event TaskStatusHandler TaskStatusChanged;

        /// <summary>
        /// Fügt die übergebenen Tasks zu den offenen Tasks hinzu und meldet deren Status als hinzugefügt.
        /// </summary>
        /// <param name="tasks"></param>
        public void AddOpenTasks(params TaskInfo[] tasks)
        {
            // A null array is ignored. A duplicate Id makes Dictionary.Add throw; tasks earlier in
            // the array stay added and notified.
            if (tasks != null)
            {
                lock (this.openTasksLocker)
                {
                    foreach (TaskInfo task in tasks)
                    {
                        // The task is stored before anyone is notified, so a handler reading
                        // OpenTasks already sees it.
                        this.openTasks.Add(task.Id, task);
                        // und auslösen
                        if (task.Callback != null)
                            task.Callback(task.Id, TaskStatus.ADDED);

                        // Copies the delegate to a local so a handler unsubscribing on another
                        // thread cannot null it between the check and the call.
                        TaskStatusHandler lStatusChanged = this.TaskStatusChanged;
                        if (lStatusChanged != null)
                            lStatusChanged(task.Id, TaskStatus.ADDED);
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt die Tasks mit den übergebenen Ids aus den offenen Tasks und meldet deren Status als abgeschlossen.
        /// </summary>
        /// <param name="uids"></param>
        public void RemoveOpenTasks(params Guid[] uids)
        {
            // The lock is taken per UID, so other threads may add or remove tasks between the UIDs
            // of one call. Unknown Ids are skipped with no notification.
            if (uids != null)
            {
                foreach (Guid uid in uids)
                {
                    lock (this.openTasksLocker)
                    {
                        TaskInfo info;
                        // Only tasks that are still open are reported, so removing the same Id
                        // twice notifies only once.
                        if (this.openTasks.TryGetValue(uid, out info))
                        {
                            // und auslösen
                            if (info.Callback != null)
                                info.Callback(uid, TaskStatus.COMPLETED);

                            TaskStatusHandler lStatusChanged = this.TaskStatusChanged;
                            if (lStatusChanged != null)
                                lStatusChanged(uid, TaskStatus.COMPLETED);
                            // Removal happens after both notifications, so handlers still find the
                            // task in OpenTasks. If a handler throws, the task stays open.
                            this.openTasks.Remove(uid);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears every set and the open tasks without raising TaskStatusChanged or task callbacks.
        /// Each set is locked in turn, so the clear is not atomic across sets and another thread
        /// may see some cleared and some not.
        /// </summary>
        public void ClearAllUIDLists()
        {
            lock (this.changedObjects)
            {
                this.changedObjects.Clear();
            }

            lock (this.createdObjects)
            {
                this.createdObjects.Clear();
            }

            lock (this.infrastructure)
            {
                this.infrastructure.Clear();
            }

            lock (this.rootObjects)
            {
                this.rootObjects.Clear();
            }

            lock (this.uncommittedDocuments)
            {
                this.uncommittedDocuments.Clear();
            }

            lock (this.unsavedDocuments)
            {
                this.unsavedDocuments.Clear();
            }

            lock (this.openTasksLocker)
            {
                this.openTasks.Clear();
            }
        }

        /// <summary>
        /// Unlike RemoveOpenTasks, this raises only the TaskStatusChanged event, not each task's
        /// own Callback. The tasks are dropped even when no one is subscribed.
        /// </summary>
        public void ClearOpenTasksList()
        {
            lock (this.openTasksLocker)
            {
                TaskStatusHandler lStatusChanged = this.TaskStatusChanged;

                // und auslösen
                if (lStatusChanged != null)
                {
                    // Handlers run while the dictionary is being enumerated under the lock. A
                    // handler that changes the open tasks on this thread, for example through
                    // RemoveOpenTasks, would invalidate the enumeration.
                    foreach (KeyValuePair<Guid, TaskInfo> task in this.openTasks)
                    {
                        lStatusChanged(task.Key, TaskStatus.COMPLETED);
                    }
                }
                this.openTasks.Clear();
            }
        }
    }
    #region UIDSet

    /// <summary>
    /// RAm-Cache UID Set
    /// </summary>
    public class UIDSet : HashSet<Guid>
    {
        #region Special Members

        /// <summary>
        /// create a clone
        /// </summary>
        /// <param name="source"></param>
        public UIDSet(UIDSet source) : base(source) { }

        /// <summary>
        /// create based on other collection
        /// </summary>
        /// <param name="source"></param>
        public UIDSet(IEnumerable<Guid> source) : base(source) { }

        /// <summary>
        /// create new
        /// </summary>
        public UIDSet() { }

        #endregion
    }
    #endregion
}
