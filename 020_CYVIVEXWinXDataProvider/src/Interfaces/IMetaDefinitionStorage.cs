using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.WinX.DataProvider.Interfaces
{
    /// <summary>
    /// Interface stellt die Methoden eines MetaDefinitionStorages bereit, der eine Sammlung von geladenen MetaDefinitionen
    /// verwaltet.
    /// </summary>
    public interface IMetaDefinitionStorage
    {
        #region Add, Remove, Replace MMetaDefinition

        /// <summary>
        /// Übernimmt eine neue MetaDefinition in die Collection. Ist die MetaDefinition bereits im Storage enthalten, so 
        /// schlägt die Map fehl.
        /// </summary>
        /// <param name="newMetaDefinition"></param>
        /// <returns></returns>
        bool AddNewMetaDefinition(IMetaDefinition newMetaDefinition);

        /// <summary>
        /// Übernimmt eine Liste von neuen MetaDefinitionen in die Collection
        /// </summary>
        /// <param name="newMetaDefinitions"></param>
        void AddNewMetaDefinitions(IList<IMetaDefinition> newMetaDefinitions);

        #endregion Add, Remove, Replace MMetaDefinition

        #region Get MetaDefinition
        /// <summary>
        /// liefert eine Metadefinition entsprechend der übergebenen UID, sofern diese enthalten ist.
        /// Ansonsten wird <code>null</code> zurück gegeben.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        IMetaDefinition GetMetaDefinition(Guid uid);

        /// <summary>
        /// liefert eine Liste mit Metadefinitionen. Ansonsten ist die Liste leer.
        /// </summary>
        /// <returns></returns>
        IList<IMetaDefinition> GetMetaDefinitions();

        /// <summary>
        /// liefert eine Liste mit Metadefinitionen für einen Classification. Ansonsten ist die Liste leer.
        /// </summary>
        /// <param name="classification"></param>
        /// <returns></returns>
        IList<IMetaDefinition> GetMetaDefinitions(IClassification classification);            
       
        #endregion Get MetaDefinition

        #region Count
        /// <summary>
        /// liefert die Anzahl der im Storage befindlichen Metadefinitionen.
        /// </summary>
        int Count { get; }
        #endregion Count
        #region Contains

        /// <summary>
        /// liefert true, wenn die Metadefinition mit der entsprechenden UID im Storage enthalten ist, ansonsten false.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        bool ContainsMetaDefinition(Guid uid);
        #endregion Contains

        /// <summary>
        /// Löscht alle enthaltenen Metadefinitionen aus der Collection!
        /// </summary>
        void Clear();
   }
}
