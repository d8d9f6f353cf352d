using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.DataProvider.Interfaces;

namespace CYVIVEX.DataProvider.Classes.RamCache
{
    /// <summary>
    /// Stellt die verschiedenen UID-Listen dar, die für die Synchronisation benötigt werden.
    /// </summary>
    public class UIDLists : IUIDLists
    {
        #region Attribute
        // UIDListe mit allen geänderten Objekten
        private UIDSet changedObjects;

        // UIDListe mit allen neu angelegten Objekten
        private UIDSet createdObjects;

        // UIDListe mit allen Infrastruktur-Objekten
        private UIDSet infrastructure;

        // UID-Liste mit allen Root-Objekten
        private UIDSet rootObjects;
        // Locker für Aufgabenliste
        private object openTasksLocker = new object();

        #endregion

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public UIDLists()
        {
            // Every set exists from construction on, and each set object is also its own lock, so
            // the fields must never become null.
            ChangedObjects = new UIDSet();
            CreatedObjects = new UIDSet();
            InfrastructureObjects = new UIDSet();
            RootObjects = new UIDSet();
        }

        /// <summary>
        /// Hängt eine in Uids übergebene UID-Liste an die angegebene UidSet an
        /// </summary>
        /// <param name="set">UidSet, das aktualisiert werden soll</param>
        /// <param name="uids">Liste mit UIDs, die noch nicht im angegebenen Set vorhanden sind</param>
        private void InternalAddUids(UIDSet set, params Guid[] uids)
        {
            // Null or empty input is a no-op. Adding an existing UID changes nothing.
            if (uids == null || uids.Length == 0)
                return;
            lock (set)
            {
                foreach (Guid uid in uids)
                {
                    if (!set.Contains(uid))
                        set.Add(uid);
                }
            }
        }

        /// <summary>
        /// Entfernt eine in uids übergebene UID-Liste aus der angegebenen UidSet
        /// </summary>
        /// <param name="set">UidSet, dass aktualisiert werden soll</param>
        /// <param name="uids">Liste mit UIDs, die im angegebenen Set vorhanden sind, welche gelöscht werden sollen</param>
        private void InternalRemoveUids(UIDSet set, params Guid[] uids)
        {
            if (uids == null || uids.Length == 0)
                return;
            lock (set)
            {
                foreach (Guid uid in uids)
                {
                    if (set.Contains(uid))
                        set.Remove(uid);
                }
            }
        }

        /// <summary>
        /// Liefert eine Liste der UIDs aller geänderter Objekte
        /// Das Löschen der Uids in der Liste erfolgt über die Methode RemoveChangedObjects.
        /// Diese Eigenschaft ist für den SyncHandler interessant.
        /// </summary>
        public UIDSet ChangedObjects
        {
            get
            {
                // Returns a copy taken under the lock, so callers can iterate it while the set is
                // being changed; changes to the copy do not affect the stored set.
                lock (changedObjects)
                {
                    //Copy constructor का इस्तेमाल कर रहा हूं
                    return new UIDSet(changedObjects);
                }
            }
            private set
            {
                changedObjects = value;
            }
        }

        /// <summary>
        /// Fügt eine Liste von UIDS zu der Kollektion von UIDs der geänderten Objekte hinzu
        /// </summary>
        /// <param name="uids">Die hinzuzufügenden UIDs</param>
        public void AddChangedObjects(params Guid[] uids)
        {
            InternalAddUids(changedObjects, uids);
        }

        /// <summary>
        /// Liste von UIDs in der Liste der geänderten Objekte löschen.
        /// Diese Methode wird vom SyncHandler aufgerufen, wenn Objekte erfolgreich aktualisiert wurden.
        /// </summary>
        public void RemoveChangedObjects(params Guid[] uids)
        {
            InternalRemoveUids(changedObjects, uids);
        }

        /// <summary>
        /// Liefert eine Liste der UIDs aller neu hinzugefügten Objekte
        /// Das Löschen der Uids in der Liste erfolgt über die Methode RemoveCreatedObjects.
        /// Diese Eigenschaft ist für den SyncHandler interessant.
        /// </summary>
        public UIDSet CreatedObjects
        {
            get
            {
                lock (createdObjects)
                {
                    return new UIDSet(createdObjects);
                }
            }
            private set
            {
                createdObjects = value;
            }
        }

        /// <summary>
        /// Neue Objekte zu der Liste der neu hinzugefügten Objekte zufügen.
        /// Diese Methode wird vom SyncHandler wenn das Hinzufügen neuer Objekte erfolgreich abgeschlossen wurde.
        /// </summary>
        /// <param name="uids">Liste von UIDs von Objekten, die in der Liste der Neuobjekte hinzugefügt werden sollen</param>
        public void AddCreatedObjects(params Guid[] uids)
        {
            InternalAddUids(createdObjects, uids);
        }

        /// <summary>
        /// Löschen der Uids von neu angelegten Objekten.
        /// Diese Methode wird vom SyncHandler aufgerufen, wenn die Liste der zu löschenden Objekte erfolgreich aktualisiert wurde.
        /// </summary>
        public void RemoveCreatedObjects(params Guid[] uids)
        {
            InternalRemoveUids(createdObjects, uids);
        }

        /// <summary>
        /// Liefert eine Liste der UIDs aller Infrastrukturobjekten
        /// </summary>
        public UIDSet InfrastructureObjects
        {
            get
            {
                lock (infrastructure)
                {
                    return new UIDSet(infrastructure);
                }
            }
            private set
            {
                infrastructure = value;
            }
        }

        /// <summary>
        /// Fügt Uids zu den Uids der Strukturobjekten hinzu
        /// </summary>
        /// <param name="uids">Liste von UIDs von Objekten, die in der Liste der Infrastrukturobjekten hinzugefügt werden sollen</param>
        public void AddInfrastructureObjects(params Guid[] uids)
        {
            InternalAddUids(infrastructure, uids);
        }

        /// <summary>
        /// Löscht Uids von Strutkurobjekten
        /// </summary>
        /// <param name="uids">Liste von UIDs von Objekten, die aus der Liste der Infrastrukturobjekten gelöscht werden sollen</param>
        public void RemoveInfrastructureObjects(params Guid[] uids)
        {
            InternalRemoveUids(infrastructure, uids);
        }

        /// <summary>
        /// Liefert eine Liste von Uids aller RootObjekten
        /// </summary>
        public UIDSet RootObjects
        {
            get
            {
                lock (rootObjects)
                {
                    return new UIDSet(rootObjects);
                }
            }
            private set
            {
                rootObjects = value;
            }
        }

        /// <summary>
        /// Fügt Uids von Objekten in die Liste von Rootobjekten hinzu
        /// </summary>
        /// <param name="uids">Liste von UIDs, die in die Liste der Wurzelobjekten hinzugefügt werden sollen.</param>
        public void AddRootObjects(params Guid[] uids)
        {
            InternalAddUids(rootObjects, uids);
        }

        /// <summary>
        /// Löscht Uids von Objekten aus der Liste von Rootobjekten ab
        /// </summary>
        /// <param name="uids">Liste von UIDs, die aus der Liste der Wurzelobjekten gelöscht werden sollen.</param>
        public void RemoveRootObjects(params Guid[] uids)
        {
            InternalRemoveUids(rootObjects, uids);
        }

        /// <summary>
        /// Löscht alle UID-Listen. Wird bei der Initialisierung aufgerugfen.
        /// </summary>
        public void ClearAllUIDLists()
        {
            // Each set is cleared under its own lock, one after the other, so a reader may briefly
            // see some sets already empty and others not.
            lock (changedObjects)
            {
                changedObjects.Clear();
            }
            lock (createdObjects)
            {
                createdObjects.Clear();
            }
            lock (infrastructure)
            {
                infrastructure.Clear();
            }
            lock (rootObjects)
            {
                rootObjects.Clear();
            }
        }
    }

    /// <summary>
    /// Hilfsklasse, welche eine Menge von UIDs realisiert.
    /// </summary>
    public class UIDSet : HashSet<Guid>
    {
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public UIDSet() { }

        /// <summary>
        /// Kopierkonstruktor
        /// </summary>
        /// <param name="source">Quell-UIDSet</param>
        public UIDSet(UIDSet source) : base(source) { }

        /// <summary>
        /// Konstruktor mit der angabe einer Liste vom Typ Guid
        /// </summary>
        /// <param name="source">Liste der UIDs</param>
        public UIDSet(IEnumerable<Guid> source) : base(source) { }
    }
}
