using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.DataProvider.Classes.ContentFactory
{
    /// <summary>
    /// Object factory that creates WinXContent instances and resolves meta definitions from a list
    /// handed in from outside, not from a storage.
    /// </summary>
    public class DataServiceObjectFactory : ObjectFactory
    {
        // alle Metadefinitionen
        IList<IMetaDefinition> m_mDefs;

        /// <summary>
        /// hinzufügen aller metadefs
        /// </summary>
        /// <param name="mDefs"></param>
        public void SetMetadefinitions(IList<IMetaDefinition> mDefs)
        {
            // Keeps the reference as passed, so later changes to that list are visible to lookups.
            this.m_mDefs = mDefs;
        }

        /// <summary>
        /// erzeugen eines neuen Content-Objekts
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="version"></param>
        /// <param name="definition"></param>
        /// <returns></returns>
        public override IContent CreateContentInstance(Guid uid, int version, IMetaDefinition definition)
        {
            // erzeuge neue instanz
            WinXContent newObject = new WinXContent(uid, version, definition);

            return newObject;
        }

        /// <summary>
        /// abrufen des existierenden Metadefinitions
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public override IMetaDefinition GetExistingMetaDefinitionInstance(Guid uid)
        {
            // Linear scan, so lookup cost grows with the number of definitions; with duplicate
            // UIDs the earliest entry wins.
            foreach (IMetaDefinition item in this.m_mDefs)
            {
                if (item.UID == uid)
                    return item;
            }
            return null;
        }
    }
}
