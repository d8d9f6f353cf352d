using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider.Interfaces
{

    /// <summary>
    /// The default for initialLoading lets handlers be invoked without it; it marks content added
    /// while the storage is first filled, as opposed to later additions.
    /// </summary>
    public delegate void ContentAddedHandler(object sender, IList<IWinXContent> addedContents, bool initialLoading = false);
    /// <summary>
    /// Interface stellt die Methoden eines Content-Storages bereit, der eine Sammlung von geladenen Content-Objekten
    /// verwaltet.
    /// </summary>
    public interface IContentStorage
    {
        /// <summary>
        /// Event tritt ein, wenn neue Objekte zum Storage hinzugefügt worden sind 
        /// </summary>
        event ContentAddedHandler ContentAdded;

        #region Add, Remove, Replace MMetaDefinition

        /// <summary>
        /// Übernimmt ein neues Content-Objekt in die Collection. Ist das Objekt bereits im Storage enthalten, so schlägt die
        /// Map fehl.
        /// </summary>
        /// <param name="newContent"></param>
        /// <param name="initialLoading"></param>
        /// <returns></returns>
        bool AddNewContentObject(IWinXContent newContent, bool initialLoading = false);

        /// <summary>
        /// Übernimmt eine Liste von neuen Content-Objekten in die Collection
        /// </summary>
        /// <param name="newContents"></param>
        /// <param name="initialLoading"></param>
        /// <returns></returns>
        void AddNewContentObjects(IList<IWinXContent> newContents, bool initialLoading = false);

        /// <summary>
        /// Takes new content objects and the objects read from the local database into the collection.
        /// </summary>
        void AddNewContentObjects(IList<IWinXContent> newContents, IList<IContentHeader> readContents);

        /// <summary>
        /// Übernimmt ein neues Content-Objekt in die Collection. Ist das Objekt bereits im Storage enthalten, so wird das
        /// vorhandene entfernt und durch das übergebene Objekt ersetzt.
        /// </summary>
        /// <param name="newContent"></param>
        /// <returns></returns>
        bool AddOrReplaceContentObject(IWinXContent newContent);

        /// <summary>
        /// Übernimmt eine Liste von neuen Content-Objekten in die Collection
        /// </summary>
        /// <param name="newContents"></param>
        void AddOrReplaceNewContentObjects(IList<IWinXContent> newContents);

        /// <summary>
        /// Entfernt ein Content-Objekt aus der Collection, sofern dieses enthalten ist. Der Rückgabewert ist false, wenn 
        /// das Objekt nicht gefunden wird, sonst true.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        bool RemoveContentObject(Guid uid);

        /// <summary>
        /// Löscht alle enthaltenen Content-Objekte aus der Collection!
        /// </summary>
        void Clear();

        #endregion Add, Remove, Replace MMetaDefinition

        #region Get MetaDefinition
        /// <summary>
        /// liefert ein Content-Objekt entsprechend der übergebenen UID, sofern dieses enthalten ist.
        /// Ansonsten wird <code>null</code> zurück gegeben.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        IWinXContent GetContentObject(Guid uid);

        /// <summary>
        /// liefert eine Liste mit Content-Objekten entsprechend der übergebenen Liste mit UIDs, die enthalten sind.
        /// Ansonsten ist die Liste leer.
        /// </summary>
        /// <param name="uids"></param>
        /// <returns></returns>
        IList<IWinXContent> GetContentObjects(ICollection<Guid> uids);

        /// <summary>
        /// liefert eine Liste mit Contentobjekten entsprechend der übergebenen Liste mit Metadefintionen. 
        /// Dabei geht es nicht um die eigene Definition des Content-Objekts, sondern die eines eigenschaftsobjekts!
        /// </summary>
        /// <param name="metaDefs"></param>
        /// <returns></returns>
        IList<IWinXContent> GetContentObjects(IList<IMetaDefinition> metaDefs);

        #endregion Get MetaDefinition

        #region Count
        /// <summary>
        /// liefert die Anzahl der im Storage befindlichen Content-Objekte.
        /// </summary>
        int Count { get; }
        #endregion Count
        #region Contains
        
        /// <summary>
        /// liefert true, wenn das Content-Objekt mit der entsprechenden UID im Storage enthalten ist, ansonsten false.
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        bool ContainsContentObject(Guid uid);
        #endregion Contains

        #region xDoc relate methods
        /// <summary>
        /// Sucht alle child Objekte im Storage und trägt diese als auch die nicht gefunden in eine liste ein.
        /// </summary>
        /// <param name="parentUID">UID des Parent-Objekts</param>
        /// <param name="toLoad">Container zu ladenden GUIDs</param>
        /// <returns></returns>
        List<IWinXContent> GetChildContentObjects(Guid parentUID, out List<Guid> toLoad);

        /// <summary>
        /// Sucht alle Parent Objekte im Storage.
        /// </summary>
        /// <param name="childUID">UID des Child-Objekts</param>
        /// <returns></returns>
        List<IWinXContent> GetParentContentObjects(Guid childUID);

        /// <summary>
        /// liefert den gesamten Child Baum der im Storage liegt.
        /// </summary>
        /// <param name="parentUID"></param>
        /// <returns></returns>
        List<IWinXContent> GetChildTree(Guid parentUID);
        #endregion

        #region Helpers

        /// <summary>
        /// Returns every content object currently held, independent of any UID lists.
        /// </summary>
        IList<IWinXContent> AllItems { get; }

        #endregion Helpers
    }
}
