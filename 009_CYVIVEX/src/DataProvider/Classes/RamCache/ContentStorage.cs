using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.DataProvider.Interfaces;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.DataProvider.Classes.RamCache
{
    /**********************************************************************
    class ContentStorage

    Zweck der Klasse ist das verwalten der Contents.
    Der Zugriff und die Anzeige auf die Objekte findet ueber Interface "IWinxContent" statt.

    *********************************************************************/
    public class ContentStorage : IContentStorage
    {
        /// <summary>
        /// Keyed by content UID, so one object is kept per UID.
        /// </summary>
        private Dictionary<Guid, IWinXContent> m_contentStorage;
        public event ContentAddedHandler ContentAdded;
        //Sperrobjekt um Thread-sicher auf den Dictionary zugreifen zu können
        private readonly object locker = new object();

        /// <summary>
        /// Standardkonstruktor der ContentStorage-Klasse
        /// </summary>
        public ContentStorage()
        {
            m_contentStorage = new Dictionary<Guid, IWinXContent>();
        }
        /// <summary>
        /// The event is raised outside the storage lock, so handlers may call back into the
        /// storage.
        /// </summary>
        private void OnContentAdded(object sender, IList<IWinXContent> addedContents, bool initialLoading = false)
        {
            if (ContentAdded != null)
                ContentAdded(sender, addedContents, initialLoading);
        }
        /// <summary>
        /// Liefert alle Items der Liste als Enumeration
        /// <returns>Liste mit allen Contents</returns>
        /// </summary>
        public IList<IWinXContent> AllItems
        {
            // Reads under the lock and returns a snapshot list, not a live view.
            get
            {
                lock (locker)
                {
                    if ((m_contentStorage == null) || (m_contentStorage.Values == null))
                    {
                        return null;
                    }

                    return m_contentStorage.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Fügt ein Content-Objekt der Storage hinzu
        /// </summary>
        /// <param name="newContent">Content-Objekt als Parameter <see cref="IWinXContent"/></param>
        /// <param name="initialLoading">Informiert ob initial geladen wird oder nicht</param>
        /// <returns>Konnte übergebenes Content-Objekt dem Storage hinzugefügt werden</returns>
        public bool AddNewContentObject(IWinXContent newContent, bool initialLoading = false)
        {
            if (newContent == null)
                return false;
            bool result = false;

            // ContainsContentObject takes the same lock again; Monitor locks are re-entrant, so
            // this does not block.
            lock (locker)
            {
                // An existing UID is never overwritten here, and no event is raised for it.
                if (!ContainsContentObject(newContent.UID))
                {
                    m_contentStorage.Add(newContent.UID, newContent);
                    result = true;
                }
            }
            //Dieser Teil liegt ausserhalb des Locks um eine Verzögerung im Ablauf zu verhindern!
            if (result)
                OnContentAdded(this, new List<IWinXContent>() { newContent}, initialLoading);
            return result;
        }
        /// <summary>
        /// Fügt ein oder mehrere Content-Objekte der Storage hinzu, die noch nicht in diesem vorhanden sind
        /// </summary>
        /// <param name="newContents">Liste mit Content-Objekten als Parameter</param>
        /// <param name="initialLoading">Informiert ob initial geladen wird oder nicht</param>
        public void AddNewContentObjects(IList<IWinXContent> newContents, bool initialLoading = false)
        {
            // Null entries and UIDs already stored are skipped. Only items really added are
            // reported, together in one event.
            if (newContents == null || newContents.Count == 0)
                return;            
            //Diese Liste enthhält die neu hinzugefügten Elemente
            List<IWinXContent> addedContents = new List<IWinXContent>();
            lock (locker)
            {
                foreach (var newContent in newContents)
                {
                    if (newContent != null && !ContainsContentObject(newContent.UID))
                    {
                        m_contentStorage.Add(newContent.UID, newContent);
                        addedContents.Add(newContent);
                    }
                }
            }
            //Dieser Teil liegt ausserhalb des Locks um eine Verzögerung im Ablauf zu verhindern!
            if (addedContents.Count > 0)
                OnContentAdded(this, addedContents, initialLoading);
        }

        /// <summary>
        /// Fügt ein Content-Objekt der Storage hinzu oder ersetzt ein bestehendes Objekt durch das neue
        /// </summary>
        /// <param name="newContent">Content-Objekt als Parameter</param>
        /// <returns>Ist die Operation erfolgreich durchgeführt worden</returns>
        public bool AddOrReplaceContentObject(IWinXContent newContent)
        {
            // The return value is true only when the UID was new. A replacement returns false even
            // though it succeeded.
            var result = false;
            if (newContent != null)
            {
                result = true;
                lock (locker)
                {
                    if (ContainsContentObject(newContent.UID))
                    {
                        m_contentStorage.Remove(newContent.UID);
                        result = false;
                    }
                    m_contentStorage.Add(newContent.UID, newContent);
                } 
                // The added event is raised for a replacement as well as for a new item.
                OnContentAdded(this, new List<IWinXContent> { newContent }, false);
            }
            
            return result;
        }

        /// <summary>
        /// Fügt ein oder mehrere neue Content-Objekte der Storage hinzu oder ersetzt bereits existierende durch die neuen
        /// </summary>
        /// <param name="newContents">Liste mit einem oder mehreren Content-Objekten als Parameter</param>
        public void AddOrReplaceNewContentObjects(IList<IWinXContent> newContents)
        {
            // Every non-null item is stored, replacing any existing one, and all of them are
            // reported as added. A UID repeated in the list ends with the later item.
            if (newContents != null && newContents.Count > 0)
            {
                //Diese Liste enthhält die neu hinzugefügten oder ersetzten Elemente
                List<IWinXContent> addedContents = new List<IWinXContent>();

                lock (locker)
                {
                    foreach (var newContent in newContents)
                    {
                        if (newContent != null)
                        {
                            if (ContainsContentObject(newContent.UID))
                                m_contentStorage.Remove(newContent.UID);
                            m_contentStorage.Add(newContent.UID, newContent);
                            addedContents.Add(newContent);
                        }
                    }
                }
                if (addedContents.Count > 0)
                    OnContentAdded(this, addedContents, false);
            }

        }

        /// <summary>
        /// Löscht ein bestimmtes Content-Object anhand dessen UID
        /// </summary>
        /// <param name="uid">UID des zu löschenden Content-Objekts</param>
        /// <returns>Ist die Löschoperation erfolgreich abgeschlossen worden</returns>
        public bool RemoveContentObject(Guid uid)
        {
            // Raises no event and returns false if the UID was not stored.
            lock (locker)
            {
                return m_contentStorage.Remove(uid);
            }
        }

        /// <summary>
        /// Löscht alle vorhandenen Elemente aus dem Storage
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                // Replaces the dictionary instead of clearing it, so enumerations already running
                // over the old one are not disturbed.
                m_contentStorage = new Dictionary<Guid, IWinXContent>();
            }
        }

        /// <summary>
        /// Liefert das Content-Objekt anhand dessen UID
        /// </summary>
        /// <param name="uid">Der zu suchenden UID</param>
        /// <returns>Gefundenes Content-Object</returns>
        public IWinXContent GetContentObject(Guid uid)
        {
            IWinXContent result;
            bool containsObject;
            lock (locker)
            {
                containsObject = m_contentStorage.TryGetValue(uid, out result);
            }

            return containsObject ? result : null;
        }

        /// <summary>
        /// Liefert im Storage vorhandene Content-Objekte anhand der übergebenen UIDs
        /// </summary>
        /// <param name="uids">Liste mit UIDs</param>
        /// <returns>Liste mit den Content-Objekten anhand ihrer UIDs im Storage</returns>
        public IList<IWinXContent> GetContentObjects(ICollection<Guid> uids)
        {
            // Each lookup locks separately, so the result is not one consistent snapshot. Unknown
            // UIDs are left out.
            IList<IWinXContent> result = new List<IWinXContent>();

            if (uids != null)
            {
                foreach (var uid in uids)
                {
                    IWinXContent content = GetContentObject(uid);
                    if (content != null)
                        result.Add(content);
                }
            }
            return result;
        }

        /// <summary>
        /// Liefert vorhandene Content-Objekte anhand der übergebenen MetaDefinitionen aus dem Storage
        /// </summary>
        /// <param name="metaDefs">Liste der MetaDefinitionen für die die Content-Objekte abgerufen werden sollen</param>
        /// <returns>Liste von Content-Objekte der angegebenen Metadefinitionen</returns>
        public IList<IWinXContent> GetContentObjects(IList<IMetaDefinition> metaDefs)
        {
            // metaDefs must not be null. An item matching several of the definitions is added once
            // per match.
            IList<IWinXContent> result = new List<IWinXContent>();

            lock (locker)
            {
                foreach (var item in m_contentStorage.Values)
                {
                    foreach (var metaDef in metaDefs)
                    {
                        if ((item.MetaUID == metaDef.UID) && (item != null))
                            result.Add(item);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Anzahl aller im Storage befindlichen Content-Objekten
        /// </summary>
        public int Count
        {
            get
            {
                lock (locker)
                {
                    return m_contentStorage.Count;
                }
            }
        }

        /// <summary>
        /// Informiert ob ein Objekt anhand dessen UID im Storage vorhanden ist
        /// </summary>
        /// <param name="uid">UID des abzufragenden Content-Objekts</param>
        /// <returns>Informationen ob ein Objekts im Storage vorhanden ist</returns>
        public bool ContainsContentObject(Guid uid)
        {
            lock (locker)
            {
                return m_contentStorage.ContainsKey(uid);
            }
        }

        /// <summary>
        /// Liefert alle Kinder eines Elternobjektes
        /// </summary>
        /// <param name="parentUID">Uid des Elementobjektes</param>
        /// <returns>Liste mit Content-Objekten, die Child-Objekte des Parameterobjektes sind</returns>
        public List<IWinXContent> GetChildContentObjects(Guid parentUID)
        {
            List<Guid> itemsToLoadFromCache;
            return GetChildContentObjects(parentUID, out itemsToLoadFromCache);
        }

        /// <summary>
        /// Liefert alle Kinder eines Elternobjektes
        /// </summary>
        /// <param name="parentUID">Uid des Elementobjektes</param>
        /// <param name="itemsToLoadFromCache">Liste mit UIDs von nicht im RAM-Cache vorhandenen Child-Objekten</param>
        /// <returns>Liste mit Content-Objekten, die Child-Objekte des Parameterobjektes sind</returns>
        public List<IWinXContent> GetChildContentObjects(Guid parentUID, out List<Guid> itemsToLoadFromCache)
        {
            // Returns null when the parent is unknown or has no children. itemsToLoadFromCache is
            // never null and lists child UIDs not in memory.
            itemsToLoadFromCache = new List<Guid>();
            List<IWinXContent> Childs = null;
            // Check and fetch lock separately; if the parent is removed in between,
            // GetContentObject returns null and ChildUIDs throws.
            if (this.ContainsContentObject(parentUID))
            {
                IList<Guid> childUIDs = this.GetContentObject(parentUID).ChildUIDs;
                
                if (childUIDs != null && childUIDs.Count > 0)
                {
                    Childs = new List<IWinXContent>();
                    foreach (Guid uid in childUIDs)
                    {
                        var item = GetContentObject(uid);
                        if (item != null)
                            Childs.Add(item);
                        else
                            itemsToLoadFromCache.Add(uid);
                    }
                }
            }
            return Childs;
        }

        /// <summary>
        /// Liefert die Elternobjekte eines Child-Objektes
        /// </summary>
        /// <param name="childUID">Uid des Child-Objektes</param>
        /// <returns>Liste mit Content-Objekten, die die Eltern-Objekte des Parameterobjektes sind</returns>
        public List<IWinXContent> GetParentContentObjects(Guid childUID)
        {
            // Returns null when the child is unknown or has no parents. Parents not in memory are
            // skipped silently.
            List<IWinXContent> Parents = null;
            if (this.ContainsContentObject(childUID))
            {
                IList<Guid> ParentUids = this.GetContentObject(childUID).ParentUIDs;
                if (ParentUids != null && ParentUids.Count > 0)
                {
                    Parents = new List<IWinXContent>();
                    foreach (Guid uid in ParentUids)
                    {
                        var item = GetContentObject(uid);
                        if (item != null)
                            Parents.Add(item);
                    }
                }
            }
            return Parents;
        }

        /// <summary>
        /// Liefert die Kindstruktur inklusive Elternknoten eines Programmbaumknotens
        /// </summary>
        /// <param name="parentUID">UID des Eltern-Objektes der Struktur</param>
        /// <returns>Liste mit allen Content-Objekten, die zu der Eltern-Kindstruktur gehören</returns>
        public List<IWinXContent> GetChildTree(Guid parentUID)
        {
            // Returns null if the root is unknown. Otherwise the root comes first, then its
            // descendants depth-first.
            List<IWinXContent> TreeContentList = null;
            if (this.ContainsContentObject(parentUID))
            {
                TreeContentList = new List<IWinXContent>();
                var parentNode = GetContentObject(parentUID);
                if (parentNode != null)
                    TreeContentList.Add(parentNode);
                AddChildren(parentUID, TreeContentList);
            }

            return TreeContentList;
        }

        /// <summary>
        /// Liefert die Kindstruktur eines WinXcContent-Objektes
        /// </summary>
        /// <param name="parentUID">Programmbaum-Element dessen Kinder gesucht werden</param>
        /// <param name="treeContentList">Eltern-Objekte</param>
        private void AddChildren(Guid parentUID, List<IWinXContent> treeContentList)
        {
            // Recurses even through children that are not in memory, which end the branch because
            // their lookup is null. There is no visited check, so a cycle in ChildUIDs recurses
            // without end, and a node shared by several parents is listed once per path.
            IWinXContent parentNode = GetContentObject(parentUID);
            if (parentNode != null)
            {
                IList<Guid> childUIDs = parentNode.ChildUIDs;
                if (childUIDs != null && childUIDs.Count > 0)
                {
                    foreach (Guid uid in childUIDs)
                    {
                        var childNode = GetContentObject(uid);
                        if (childNode != null)
                            treeContentList.Add(childNode);
                        AddChildren(uid, treeContentList);
                    }
                }
            }
        }
    }
}
