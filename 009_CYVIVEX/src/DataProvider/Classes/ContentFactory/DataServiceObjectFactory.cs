using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.DataProvider.Classes.ContentFactory
{

    //Diese Klasse erzeugt neue Instanzen der Objekten, die vom DataProvider
    //aus dem EntityFramework instanziert werden.
    //Würde man hier nicht WinX-Instanzen zurückgeben, müsste jede
    //View auf jeweils spezifische Objekte überprüfen. Dieser Ansatz verstößt
    //gegen das Liskovsche-Prinzip.
    //Anstatt die Inkarnation dieser Objekte im DataProvider vorzunehmen, wird
    //das hier passend gelöst. Dieser Ansatz ist konsistent mit dem durchgehend
    //verfolgten Ansatz.

    /// <summary>
    /// Implementierung einer Fabrik-Klasse , die Instanzen der WinX-Assembly erstellt
    /// </summary>
    public class DataServiceObjectFactory : ObjectFactory
    {
        string sessionId;

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DataServiceObjectFactory() : this(null) { }
        /// <summary>
        /// Starts empty rather than null; SetMetadefinitions can replace it with null, which the
        /// lookup allows.
        /// </summary>
        private IList<IMetaDefinition> m_mDefs = new List<IMetaDefinition>();

        public DataServiceObjectFactory(string sessionId)
        {
            this.sessionId = sessionId;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to it are seen by lookups.
        /// </summary>
        public void SetMetadefinitions(IList<IMetaDefinition> mDefs)
        {
            m_mDefs = mDefs;
        }

        public override IContent CreateContentInstance(Guid uid, int version, IMetaDefinition definition)
        {
            // Each content instance receives the session ID given to this factory, or null from
            // the default constructor.
            return new WinXContent(uid, version, definition, sessionId);
        }

        protected override Property<T> CreatePropertyInstance<T>(IMetaProperty mp)
        {
            return new WinXProperty<T>(mp);
        }

        /// <summary>
        /// Linear search; returns the first definition with the UID, or null.
        /// </summary>
        public override IMetaDefinition GetExistingMetaDefinitionInstance(Guid uid)
        {
            if (m_mDefs != null)
            {
                foreach (var item in m_mDefs)
                {
                    if (item.UID == uid)
                        return item;
                }
            }
            return null;
        }
    }
}
