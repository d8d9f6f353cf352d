using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;
using System.Threading;
using CYVIVEX.WinX.DataProvider.Interfaces;

namespace CYVIVEX.WinX.DataProvider.Classes.RamCache
{
    /// <summary>
    /// Container Object to store Meta Definitions in RAM
    /// </summary>
    public class MetaDefinitionStorage : IMetaDefinitionStorage
    {
        private Dictionary<Guid, IMetaDefinition> m_metaDefStorage;
        /// <summary>
        /// Every member takes this mutex, so all access to the dictionary is serialized.
        /// </summary>
        private readonly Mutex m_mutex = new Mutex();

        public MetaDefinitionStorage()
        {
            m_metaDefStorage = new Dictionary<Guid, IMetaDefinition>();
        }

        /// <summary>
        /// Add a single meta definition to RAM cache. Does nothing if object is null or the uid already exists.
        /// </summary>
        /// <param name="newMetaDefinition">object to add</param>
        /// <returns>success</returns>
        public bool AddNewMetaDefinition(IMetaDefinition newMetaDefinition)
        {
            if (newMetaDefinition == null)
                return false;

            // Only one thread can get past here at any one time.
            m_mutex.WaitOne();
            try
            {
                // Dictionary.Add throws ArgumentException for a duplicate UID, which turns into a
                // false return.
                m_metaDefStorage.Add(newMetaDefinition.UID, newMetaDefinition);
            }
            catch (ArgumentException)
            {
                // Returning inside try still runs finally, so the mutex is released.
                return false;
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
            return true;
        }

        /// <summary>
        /// Add all meta definitions within the list
        /// </summary>
        /// <param name="newMetaDefinitions">List with objects to add</param>
        public void AddNewMetaDefinitions(IList<IMetaDefinition> newMetaDefinitions)
        {
            foreach (var def in newMetaDefinitions)
            {
                AddNewMetaDefinition(def);
            }
        }

  
        /// <summary>
        /// Returns the meta definition for the given uid.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IMetaDefinition GetMetaDefinition(Guid uid)
        {
            IMetaDefinition tmp;
            bool success;
            m_mutex.WaitOne();
            try
            {
                success = m_metaDefStorage.TryGetValue(uid, out tmp);
              
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }

            if (success)
            {
                return tmp;
            }
            return null;
        }


        /// <summary>
        /// Returns a list of all meta definitions.
        /// </summary>
        /// <returns></returns>
        public IList<IMetaDefinition> GetMetaDefinitions()
        {
            m_mutex.WaitOne();
            try
            {
                // Returns a copy so callers can enumerate it without holding the mutex.
                return m_metaDefStorage.Values.ToList();
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }

        }

        /// <summary>
        /// Returns a list of all meta definitions existing in RAM, that are defined
        /// by the given classification object.
        /// </summary>
        /// <param name="classification">Classification object defining the meta definitions</param>
        /// <returns></returns>
        public IList<IMetaDefinition> GetMetaDefinitions(IClassification classification)
        {
            IList<IMetaDefinition> metaDefs = new List<IMetaDefinition>();
            m_mutex.WaitOne();
            try
            {
                foreach (var metaDef in m_metaDefStorage.Values)
                {
                    // DefinedBy is called while the mutex is held; it must not call back into this
                    // storage from another thread.
                    if (classification.DefinedBy(metaDef))
                    {
                        metaDefs.Add(metaDef);
                    }
                }
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }

            return metaDefs;
        }


        /// <summary>
        /// Clears the storage
        /// </summary>
        public void Clear()
        {
            m_mutex.WaitOne();
            try
            {
               // Unlike ContentStorage.Clear, this empties the same dictionary in place.
               m_metaDefStorage.Clear();
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
            
        }


        /// <summary>
        /// Returns the count of the stored meta definitions
        /// </summary>
        public Int32 Count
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
        /// Checks for existence of a meta definition
        /// </summary>
        /// <returns></returns>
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
