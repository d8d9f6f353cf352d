using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.DataProvider.Interfaces;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Kernel.Classification;
using System.Threading;

namespace CYVIVEX.DataProvider.Classes.RamCache
{
    /**********************************************************************
    class MetaDefinitionStorage

    Zweck der Klasse ist das Verwalten der MetaDefinitionen.

    *********************************************************************/
    public class MetaDefinitionStorage : IMetaDefinitionStorage
    {
        //Datenstruktur der Meta Definitionen
        private Dictionary<Guid, IMetaDefinition> m_metaDefStorage;
        //Hilfsattribut für Threadsicherheit
        private readonly Mutex m_mutex = new Mutex();

        /// <summary>
        /// Standardkonstruktor der MetaDefinitionStorage-Klasse
        /// </summary>
        public MetaDefinitionStorage()
        {
            // Access is serialised with a Mutex; each WaitOne is paired with ReleaseMutex on the
            // same thread.
            m_metaDefStorage = new Dictionary<Guid, IMetaDefinition>();
        }

        /// <summary>
        /// Fügt neue MetaDefinition-Objekte in den Storage
        /// </summary>
        /// <param name="newMetaDefinition">MetaDefinition-Objekt welches dem Storage hinzugefügt werden soll</param>
        public bool AddNewMetaDefinition(IMetaDefinition newMetaDefinition)
        {
            // Returns false for null or for a UID already stored; an existing definition is never
            // replaced.
            if (newMetaDefinition == null)
            {
                return false;
            }

            // This method releases on each path by hand rather than in finally, so an exception in
            // between would keep the mutex held.
            m_mutex.WaitOne();
            if (m_metaDefStorage.ContainsKey(newMetaDefinition.UID))
            {
                m_mutex.ReleaseMutex();
                return false;
            }

            m_metaDefStorage[newMetaDefinition.UID] = newMetaDefinition;
            m_mutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Fügt neue MetaDefinition-Objekte in den Storage
        /// </summary>
        /// <param name="newMetaDefinitions">Liste mit einem oder mehreren MetaDefinition-Objekten die dem Storage hinzugefügt werden sollen</param>
        public void AddNewMetaDefinitions(IList<IMetaDefinition> newMetaDefinitions)
        {
            // The list must not be null. Null entries and duplicates are skipped one by one, each
            // under its own mutex wait.
            foreach (var newMetaDef in newMetaDefinitions)
            {
                AddNewMetaDefinition(newMetaDef);
            }
        }

        /// <summary>
        /// Liefert die MetaDefinition mit der angegebenen UID
        /// </summary>
        /// <returns>MetaDefinition-Objekt oder null</returns>
        public IMetaDefinition GetMetaDefinition(Guid uid)
        {
            IMetaDefinition result;
            bool containsObject;
            m_mutex.WaitOne();
            try
            {
                containsObject = m_metaDefStorage.TryGetValue(uid, out result);
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
            return containsObject ? result : null;
        }

        /// <summary>
        /// Liefert alle im Storage abgelegten MetaDefinitionen
        /// </summary>
        /// <returns>Liste mit MetaDefinition-Objekten</returns>
        public IList<IMetaDefinition> GetMetaDefinitions()
        {
            m_mutex.WaitOne();
            try
            {
                // Returns a copy, so callers may enumerate it while others write.
                return m_metaDefStorage.Values.ToList();
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Liefert alle MetaDeninationen, die das übergebene Objekt klassifizieren
        /// </summary>
        /// <param name="classification">Objekt dessen Klassifizierung in Form einer Liste von MetaDefinitionen zurückgegeben werden soll</param>
        /// <returns>Liste mit Metadefinitionen die das übergebene Objekt klassifizieren</returns>
        public IList<IMetaDefinition> GetMetaDefinitions(IClassification classification)
        {
            // classification must not be null. DefinedBy runs while the mutex is held.
            IList<IMetaDefinition> result = new List<IMetaDefinition>();

            m_mutex.WaitOne();
            try
            {
                foreach (var item in m_metaDefStorage.Values)
                {
                    if (classification.DefinedBy(item))
                        result.Add(item);
                }
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }

            return result;
        }

        /// <summary>
        /// Löscht alle vorhandenen Elemente aus dem Storage
        /// </summary>
        public void Clear()
        {
            m_mutex.WaitOne();
            try
            {
                m_metaDefStorage.Clear();
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Anzahl aller im Storage befindlichen Objekte
        /// </summary>
        public int Count
        {
            get
            {
                m_mutex.WaitOne();
                try
                {
                    return m_metaDefStorage.Count;
                }
                finally
                {
                    m_mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Informiert ob ein Objekt anhand dessen UID im Storage vorhanden ist
        /// </summary>
        /// <param name="uid">UID des abzufragenden Content-Objekts</param>
        /// <returns>Informationen ob ein Objekts im Storage vorhanden ist</returns>
        public bool ContainsMetaDefinition(Guid uid)
        {
            m_mutex.WaitOne();
            try
            {
                return m_metaDefStorage.ContainsKey(uid);
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
        }
    }


}
