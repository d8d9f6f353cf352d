using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Document;
using CYVIVEX.Format;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Datastructure containing CYVIVEX-elements. The difference between this class and CYVIVEXList is that the elements may not occur more than once.
    /// Additional functionality is provided by: Assert that list is save, get unsaved Items etc.
    /// Functionalität noch redundant zu CYVIVEXList implementiert.
    /// </summary>
    public class CYVIVEXClassList<GenType> : CYVIVEXList<GenType> where GenType : BaseClass
    {

        /// <summary>
        /// Index by UID kept next to the list so Contains, ContainsItem and GetItem are O(1); every
        /// add and remove path must update it.
        /// </summary>
        private Dictionary<Guid, GenType> hashMap = new Dictionary<Guid, GenType>();

        #region methods

        /// <summary>
        /// Null items are dropped silently, so the list and the UID index never hold null.
        /// </summary>
        public override void Add(GenType item)
        {
            if (item == null)
            {
                return;
            }
            base.Add(item);
            // Datenstruktur zum bestimmen ob ein Element vorhanden ist
            AddToHashMap(item);
        }

        private void AddToHashMap(GenType item)
        {
            if (item == null)
            {
                return;
            }

            // Replacing an existing key makes the index point at the newest object with that UID,
            // while the list still keeps the older entry.
            if (hashMap.ContainsKey(item.UID))
            {
                hashMap.Remove(item.UID);
            }

            hashMap.Add(item.UID, item);
        }

        public override void Insert(int index, GenType item)
        {
            if (item == null)
            {
                return;
            }
            base.Insert(index, item);
            // Datenstruktur zum bestimmen ob ein Element vorhanden ist
            AddToHashMap(item);
        }

        private void RemoveFromHashMap(GenType oldItem)
        {
            if (oldItem == null)
            {
                return;
            }

            if (this.hashMap.ContainsKey(oldItem.UID))
            {
                this.hashMap.Remove(oldItem.UID);
            }
        }

        /// <summary>
        /// The UID entry is removed even if another list entry with the same UID remains, so
        /// Contains may then report false for it.
        /// </summary>
        public override bool Remove(GenType item)
        {
            // Datenstruktur zum bestimmen ob ein Element vorhanden ist zurücksetzen
            RemoveFromHashMap(item);
            return base.Remove(item);
        }

        /// <summary>
        /// The item is read before removal so its UID can be dropped from the index; an invalid
        /// index throws here first.
        /// </summary>
        public override void RemoveAt(int index)
        {
            // Element vorm löschen holen
            GenType oldItem = this[index];
            // Datenstruktur zum bestimmen ob ein Element vorhanden ist zurücksetzen
            RemoveFromHashMap(oldItem);
            base.RemoveAt(index);
        }

        public override void Clear()
        {
            base.Clear();
            //Datenstruktur zum bestimmen ob ein Element vorhanden ist zurücksetzen
            hashMap.Clear();
        }

        /// <summary>
        /// Matches by UID, not reference: a different object with the same UID counts as contained.
        /// </summary>
        public override bool Contains(GenType item)
        {
            if (item == null)
            {
                return false;
            }

            if (hashMap.ContainsKey(item.UID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one descriptor per position; ToArray here snapshots the list, so the descriptors
        /// do not follow later changes.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            for (int i = 0; i < Count; i++)
            {
                CYVIVEXListPropertyDescriptor pd = new CYVIVEXListPropertyDescriptor(this.ToArray(), i);
                pdc.Add(pd);
            }
            return pdc;
        }

        public virtual bool AllSaved()
        {
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].IsSaved())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a new list; the elements are the same objects, not copies.
        /// </summary>
        public virtual CYVIVEXClassList<GenType> UnsavedItems()
        {
            CYVIVEXClassList<GenType> unsavedObjects = new CYVIVEXClassList<GenType>();
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].IsSaved())
                {
                    unsavedObjects.Add(this[i]);
                }
            }
            return unsavedObjects;
        }

        public virtual CYVIVEXClassList<GenType> DeletedItems()
        {
            CYVIVEXClassList<GenType> deletedObjects = new CYVIVEXClassList<GenType>();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].IsDeleted)
                {
                    deletedObjects.Add(this[i]);
                }
            }
            return deletedObjects;
        }

        /// <summary>
        /// Same rule as CYVIVEXHashSet.SaveAllItems: false only if a failed Save leaves the item
        /// unsaved.
        /// </summary>
        public virtual bool SaveAllItems(IObjectUpdateInformation updateInfo = null)
        {
            bool state = true;
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Save(updateInfo))
                {
                    state &= this[i].IsSaved();
                }
            }
            return state;
        }

        /// <summary>
        /// Unlike SaveAllItems, any false from ShallowSave makes the whole result false, and every
        /// item is still attempted.
        /// </summary>
        public virtual bool ShallowSaveAllItems()
        {
            bool state = true;
            for (int i = 0; i < Count; i++)
            {
                bool l_state = this[i].ShallowSave();
                state &= l_state;
            }
            return state;
        }

        /// <summary>
        /// Every item is attempted; the result is true only if all Delete calls returned true.
        /// </summary>
        public virtual bool DeleteAllItems()
        {
            bool state = true;
            for (int i = 0; i < Count; i++)
            {
                bool l_state = this[i].Delete();
                state &= l_state;
            }
            return state;
        }

        public virtual bool ShallowDeleteAllItems()
        {
            bool state = true;
            for (int i = 0; i < Count; i++)
            {
                bool l_state = this[i].ShallowDelete();
                state &= l_state;
            }
            return state;
        }

        /// <summary>
        /// Behaves like Add(...). The behavior, when the object is already in the datastructure, is different. 
        /// The object is not inserted in the datastructure when the uid of it is already there.
        /// </summary>
        /// <param name="newItem"></param>
        /// <returns></returns>
        public override bool AddUnique(GenType newItem)
        {
            // Uses the UID-based Contains, so an object whose UID is already present is rejected
            // even if it is a different instance; null also ends up rejected.
            if (!Contains(newItem))
            {
                Add(newItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gibt true zurück, wenn ein Objekt mit der ID UID in der Liste enthalten ist.
        /// </summary>
        /// <param name="uid">Objekt-ID</param>
        /// <returns>true falls ein Objekt mit dieser ID in der Liste enthalten ist</returns>
        public virtual bool ContainsItem(Guid uid)
        {
            return hashMap.ContainsKey(uid);
        }

        /// <summary>
        /// Gibt den geforderten Typ zurück, wenn das Element in der Liste vorhanden ist, ansonsten wird null zurück gegeben
        /// </summary>
        /// <param name="uid">eindeutige Objektnummer</param>
        /// <returns></returns>
        public virtual GenType GetItem(Guid uid)
        {
            GenType retItem;
            if (hashMap.TryGetValue(uid, out retItem))
            {
                return retItem;
            }

            return null;
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<BaseClass> object.
        /// </summary>
        /// <returns>The new list Type of BaseClass</returns>
        public virtual CYVIVEXClassList<BaseClass> ConvertToBaseClass()
        {
            return this.Convert<BaseClass>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<Selective> object.
        /// </summary>
        /// <returns>The new list Type of Selective</returns>
        public virtual CYVIVEXClassList<SelectiveItem> ConvertToSelectiveItems()
        {
            return this.Convert<SelectiveItem>();
        }

        public virtual CYVIVEXClassList<SelectiveList> ConvertToSelectiveLists()
        {
            return this.Convert<SelectiveList>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<Language>.
        /// </summary>
        /// <returns>The new list Type of Language</returns>
        public virtual CYVIVEXClassList<Language> ConvertToLangugages()
        {
            return this.Convert<Language>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<RelationShip> object.
        /// </summary>
        /// <returns>The new list Type of RelationShip</returns>
        public virtual CYVIVEXClassList<Relationship> ConvertToRelationShips()
        {
            return this.Convert<Relationship>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<Content> object.
        /// </summary>
        /// <returns>The new list Type of Content</returns>
        public virtual CYVIVEXClassList<CYVIVEX.Content.ContentClass> ConvertToContents()
        {
            return this.Convert<CYVIVEX.Content.ContentClass>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<RelationalObjectClass> object.
        /// </summary>
        /// <returns>The new list Type of RelationalObjectClass</returns>
        public virtual CYVIVEXClassList<RelationalObject> ConvertToRelationalObjects()
        {
            return this.Convert<RelationalObject>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<Attribute> object.
        /// </summary>
        /// <returns>The new list Type of Attribute</returns>
        public virtual CYVIVEXClassList<CYVIVEXAttribute> ConvertToAttributes()
        {
            return this.Convert<CYVIVEXAttribute>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<Referenz> object.
        /// </summary>
        /// <returns>The new list Type of Referenz</returns>
        public virtual CYVIVEXClassList<Reference> ConvertToReferences()
        {
            return this.Convert<Reference>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<MetaClass> object.
        /// </summary>
        /// <returns>The new list Type of MetaClass</returns>
        public virtual CYVIVEXClassList<MetaClass> ConvertToMetaClasses()
        {
            return this.Convert<MetaClass>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<MetaProperty> object.
        /// </summary>
        /// <returns>The new list Type of MetaProperty</returns>
        public virtual CYVIVEXClassList<MetaProperty> ConvertToMetaProperties()
        {
            return this.Convert<MetaProperty>();
        }

        /// <summary>
        /// Converts the CYVIVEXClassList to a new CYVIVEXClassList<View> object.
        /// </summary>
        /// <returns>The new list Type of View</returns>
        public virtual CYVIVEXClassList<View> ConvertToViews()
        {
            return this.Convert<View>();
        }

        /// <summary>
        /// IViewItem is an interface, not a BaseClass, so this cannot use Convert and returns a
        /// plain List instead.
        /// </summary>
        public virtual List<IViewItem> ConvertToViewItems()
        {
            var targetList = new List<IViewItem>();
            targetList.AddRange(this.OfType<IViewItem>());
            return targetList;
        }

        public virtual CYVIVEXClassList<Query> ConvertToQueries()
        {
            return this.Convert<Query>();
        }

        public virtual CYVIVEXClassList<QueryItem> ConvertToQueryItems()
        {
            return this.Convert<QueryItem>();
        }

        public virtual CYVIVEXClassList<Context> ConvertToContexts()
        {
            return this.Convert<Context>();
        }

        public virtual CYVIVEXClassList<SatelliteDevice> ConvertToSatelliteDevices()
        {
            return this.Convert<SatelliteDevice>();
        }

        public virtual CYVIVEXClassList<RuleItem> ConvertToRuleItems()
        {
            return this.Convert<RuleItem>();
        }

        public virtual CYVIVEXClassList<Rule> ConvertToRules()
        {
            return this.Convert<Rule>();
        }

        /// <summary>
        /// IRule is not constrained to BaseClass, so Convert cannot be used; elements not
        /// implementing it are skipped.
        /// </summary>
        public virtual CYVIVEXList<IRule> ConvertToIRules()
        {
            var targetList = new CYVIVEXList<IRule>();
            foreach (GenType item in this)
            {
                if (item is IRule iRule)
                {
                    targetList.Add(iRule);
                }
            }
            return targetList;
        }

        public virtual CYVIVEXClassList<Unit> ConvertToUnits()
        {
            return this.Convert<Unit>();
        }

        public virtual CYVIVEXClassList<UnitItem> ConvertToUnitItems()
        {
            return this.Convert<UnitItem>();
        }

        public virtual CYVIVEXClassList<DocumentClass> ConvertToDocuments()
        {
            return this.Convert<DocumentClass>();
        }

        public virtual CYVIVEXClassList<RelationData> ConvertToRelationData()
        {
            return this.Convert<RelationData>();
        }

        public virtual CYVIVEXClassList<Login> ConvertToLogin()
        {
            return this.Convert<Login>();
        }

        public virtual CYVIVEXClassList<Consumer> ConvertToConsumer()
        {
            return this.Convert<Consumer>();
        }

        public virtual CYVIVEXClassList<CYVIVEXSession> ConvertToCyvivexSessions()
        {
            return this.Convert<CYVIVEXSession>();
        }

        public virtual CYVIVEXClassList<Workflow> ConvertToWorkflows()
        {
            return this.Convert<Workflow>();
        }

        public virtual CYVIVEXClassList<Proxy> ConvertToProxies()
        {
            return this.Convert<Proxy>();
        }

        /// <summary>
        /// Keeps only elements of type TTarget, in order; others are dropped, not cast, so an empty
        /// list means none matched.
        /// </summary>
        public virtual CYVIVEXClassList<TTarget> Convert<TTarget>() where TTarget : BaseClass
        {
            var targetList = new CYVIVEXClassList<TTarget>();
            targetList.AddRange(this.OfType<TTarget>());
            return targetList;
        }

        #endregion methods
    }

}
