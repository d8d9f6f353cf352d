using System;
using CYVIVEX.WinX.DataProvider.Classes.RamCache;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider.Interfaces
{
    /// <summary>
    /// Interface stellt Listen mit den durch den Datenprovider verwalteten Content-Objekten zur Verfügung. 
    /// Hierbei geht es um: 
    /// - neu angelegte Content-Objekte aus der Anwendung, die in der Quelle neuangelegt werden müssen (createdObjectsUIDs)
    /// - geänderte Content-Objekte aus der Anwendung, die in der Quelle aktualisiert werden müssen (changedObjectsUIDs)
    /// - neu hinzugefügte Root-Objekte, die im Storage zu den Root-Objekten des Datenproviders hinzugefügt werden müssen. 
    /// Diese könne auch in der Anwendugn wieder entnommen weden, sofern sie vom Anwender entfernt werden. (rootObjectsUIDs)
    /// </summary>
    public interface IUIDLists
    {
        #region geänderte Objekte

        /// <summary>
        /// Property liefert eine Liste mit den UIDs aller Contentobjekte, die zwar seit dem letzen Sync in der Quelle 
        /// bekannt, aber durch die Anwendung geändert worden sind. Diese müssen im Zuge eines Syncs aktualisiert werden. Kopie!
        /// </summary>
        UIDSet ChangedObjects { get; }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den geänderten Content-UIDs (changedObjectsUIDs) hinzu.
        /// </summary>
        void AddChangedObjects(params Guid[] uids);

        /// <summary>
        /// Entfernt die übergenenen UIDs von den geänderten Content-UIDs (changedObjectsUIDs)
        /// </summary>
        void RemoveChangedObjects(params Guid[] uids);

        #endregion

        #region neue Objekte

        /// <summary>
        /// Property liefert eine Liste mit den UIDs aller Contentobjekte, die in der Anwendung neu angelegt wurden und 
        /// im Zuge des Syncs im Storage angelegt werden müssen. Kopie!
        /// </summary>
        UIDSet CreatedObjects { get; }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den neu angelegten Content-UIDs (createdObjectsUIDs) hinzu.
        /// </summary>
        void AddCreatedObjects(params Guid[] uids);

        /// <summary>
        /// Entfernt die übergebenen UIDs von den neu angelegten Content-UIDs (createdObjectsUID)
        /// </summary>
        void RemoveCreatedObjects(params Guid[] uids);

        #endregion

        #region InfrastructureObjectsUIDs

        /// <summary>
        /// Liefert eine Liste mit UIDs von Content-Objekten, die benötigt werden um die Infrastruktur der Anwendung 
        /// zu gewährleisten, bei dieser Liste handelt es sich um eine Kopie.
        /// </summary>
        UIDSet InfrastructureObjects { get; }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den Infrastruktur Content-UIDs (infrastructureObjectsUIDs) hinzu.
        /// </summary>
        void AddInfrastructureObjects(params Guid[] uids);

        /// <summary>
        /// Entfernt die übergenenen UIDs von den Infrastruktur Content-UIDs (InfrastructureObjectsUIDs)
        /// </summary>
        void RemoveInfrastructureObjects(params Guid[] uids);
        #endregion

        #region neue/ gelöschte RootObjekte

        /// <summary>
        /// Liefert eine Liste mit den UIDs der Root-Content-Objekte. Diese Liste wird benötigt, wenn im Zuge eines Syncs 
        /// Root-Objekte in die Anwendung gezogen werden.
        /// </summary>
        UIDSet RootObjects { get; }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den RootObjekt-UIDs (RootObjectsUIDs) hinzu.
        /// </summary>
        void AddRootObjects(params Guid[] uids);

        /// <summary>
        /// Entfernt die übergenenen UIDs von den RootObjekt-UIDs (RootObjectsUIDs)
        /// </summary>
        void RemoveRootObjects(params Guid[] uids);

        #endregion

        #region geänderte Dokumente
        /// <summary>
        /// Liefert eine Liste mit den UIDs der Dokumente, die überarbeitet wurden und im Zuge des Syncs zum Storage gepostet 
        /// werden müssen. Muss via Callback gelöscht werden.
        /// </summary>
        UIDSet DocumentsToUpload { get; }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den Dokument-UIDs, die hochgeladen werden müssen, (documenstToUploadUIDs) hinzu.
        /// </summary>
        void AddDocumentsToUpload(params Guid[] uids);

        /// <summary>
        /// Entfernt die übergenenen UIDs von den Dokument-UIDs, die hochgeladen werden müssen, (documenstToUploadUIDs).
        /// </summary>
        void RemoveDocumentsToUpload(params Guid[] uids);
        #endregion

        #region geupdatete Dokumente
        /// <summary>
        /// Liefert eine Liste mit den UIDs der Dokumente, die aktualisiert wurden und als Anforderung an den Storage 
        /// gepostet werden müssen. Muss via Callback gelöscht werden.
        /// </summary>
        UIDSet DocumentsToStore { get; }

        /// <summary>
        /// Fügt die übergebenen UIDs zu den zu speichernden Dokument-UIDs (documenstToStorageUIDs) hinzu.
        /// </summary>
        void AddDocumentsToStore(params Guid[] uids);

        /// <summary>
        /// Entfernt die übergenenen UIDs von den zu speichernden Dokument-UIDs (documenstToStorageUIDs).
        /// </summary>
        void RemoveDocumentsToStore(params Guid[] uids);

        #endregion

        #region OpenTasksUIDs

        /// <summary>
        /// Reports ADDED when tasks are added and COMPLETED when they are removed or the list is
        /// cleared.
        /// </summary>
        event TaskStatusHandler TaskStatusChanged;

        /// <summary>
        /// Liefert die offenen Tasks, indiziert über ihre Id. Bei dieser Liste handelt es sich um eine Kopie.
        /// </summary>
        System.Collections.Generic.Dictionary<Guid, TaskInfo> OpenTasks { get; }

        /// <summary>
        /// Fügt die übergebenen Tasks zu den offenen Tasks hinzu.
        /// </summary>
        void AddOpenTasks(params TaskInfo[] tasks);

        /// <summary>
        /// Entfernt die Tasks mit den übergebenen Ids aus den offenen Tasks.
        /// </summary>
        void RemoveOpenTasks(params Guid[] uids);
        #endregion
       
        /// <summary>
        /// Empties all UID sets and the open tasks without any status notification.
        /// </summary>
        void ClearAllUIDLists();

        /// <summary>
        /// Empties the open tasks after reporting each one as COMPLETED through TaskStatusChanged.
        /// </summary>
        void ClearOpenTasksList();
    }
}
