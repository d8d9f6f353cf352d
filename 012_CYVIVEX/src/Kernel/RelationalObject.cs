using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Document;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// <b>Kernel</b>
    /// <para>This object can handle relationships. Its <see cref="Relations"/> can be filtered on <see cref="MetaClass.AvailableRelationships"/>.</para>
    /// </summary>
    /// <since>3.1.0</since>
    /// <see cref="Relationship"/>
    /// <see cref="RelationData"/>
    public abstract class RelationalObject : BaseClass
    {
        #region RelationEvents
        /// <summary>
        /// Event handler for RelationEvents
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        public delegate void RelationEventHandler(BaseClass sender, RelationChangedArgs e);

        /// <summary>
        /// The event that will be fired when a new child object is added to this object through a relationship.
        /// </summary>
        public event RelationEventHandler RelationAdded;

        /// <summary>
        /// The event that will be fired when a new child object is removed from relation to this object.
        /// </summary>
        public event RelationEventHandler RelationRemoved;

        /// <summary>
        /// The event that will be fired when this instance is added as a child in a relation.
        /// </summary>
        public event RelationEventHandler AddedToRelationship;

        /// <summary>
        /// The event that will be fired when this instance is removed as a child from a relation.
        /// </summary>
        public event RelationEventHandler RemovedFromRelationship;

        #endregion

        #region private, protected, internal methods

        /// <summary>
        /// Guards m_relations and m_deletedReverseItems. Every read or write of either field goes
        /// through this lock, including the reset in ReloadTemporaryData.
        /// </summary>
        private object relationLock = new object();

        /// <summary>
        /// ctor
        /// </summary>
        protected RelationalObject()
        {
        }

        /// <summary>
        /// enforces the loading of all <see cref="RelationItem">RelatationTargets</see>
        /// </summary>
        /// <returns>
        /// a <see cref="Dictionary{TKey, TValue}"/> containing all relationtargets
        /// </returns>
        private Dictionary<Guid, RelationItem> InternalRelations()
        {
            // Loading comes first so the snapshot below holds an item for every relation of the
            // meta class, not only those already loaded.
            LoadRelations();
            return CurrentlyLoadedRelationItems();
        }

        /// <summary>
        /// Loads all relationitems.
        /// </summary>
        protected virtual void LoadRelations()
        {
            // Without a meta class there is nothing to build items from. m_relations then stays
            // null, so later reads see an empty dictionary and a later call retries the load.
            if (MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10300, this);
                return;
            }

            lock (relationLock)
            {
                // Loading is lazy and happens once. A non-null m_relations is never rebuilt here,
                // only after ReloadTemporaryData sets it back to null.
                if (m_relations == null)
                {
                    m_relations = new Dictionary<Guid, RelationItem>();

                    foreach (var relation in MetaClass.AllRelations)
                    {
                        // AllRelations may list the same relation more than once. Only the first
                        // entry for a UID gets an item, so Add never throws on a duplicate key.
                        if (!m_relations.ContainsKey(relation.UID))
                        {
                            var target = new RelationItem(relation, this);
                            m_relations.Add(relation.UID, target);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces loading before returning. Use CurrentlyLoadedRelationItems instead where loading
        /// must not be triggered, as in IsSaved or the unsaved-data scan.
        /// </summary>
        internal virtual Dictionary<Guid, RelationItem> AllRelationItems()
        {
            return InternalRelations();
        }

        /// <summary>
        /// Does nothing when the items have not been loaded yet or the UID is unknown, so callers
        /// need not check first.
        /// </summary>
        internal void RemoveCurrentlyLoadedRelationItem(Guid uid)
        {
            lock (relationLock)
            {
                if (m_relations != null && m_relations.ContainsKey(uid))
                {
                    m_relations.Remove(uid);
                }
            }
        }

        /// <summary>
        /// Adds only to an already loaded dictionary. Before the first load the item is dropped,
        /// because LoadRelations builds the full set from the meta class anyway. An existing UID is
        /// left unchanged.
        /// </summary>
        internal void AddCurrentlyLoadedRelationItem(Guid guid, RelationItem relationItem)
        {
            lock (relationLock)
            {
                if (m_relations != null && !m_relations.ContainsKey(guid))
                {
                    m_relations.Add(guid, relationItem);
                }
            }
        }

        /// <summary>
        /// Returns a copy made under the lock, so callers can iterate it while another thread adds
        /// or removes items. If nothing is loaded yet, the result is empty and no load is
        /// triggered.
        /// </summary>
        internal virtual Dictionary<Guid, RelationItem> CurrentlyLoadedRelationItems()
        {
            lock (relationLock)
            {
                if (m_relations != null)
                {
                    // The copy is shallow. The RelationItem objects are shared with the live
                    // dictionary.
                    return new Dictionary<Guid, RelationItem>(m_relations);

                }
            }
            return new Dictionary<Guid, RelationItem>();
        }

        /// <summary>
        /// Creates a new instance of the <paramref name="metaProperty"/> <see cref="CYVIVEX.Kernel.Attributes.CYVIVEXAttribute"/>.
        /// </summary>
        /// <param name="metaProperty">The meta property.</param>
        /// <param name="key">The key.</param>
        /// <returns>
        /// A new Instance of the metaProperty <see cref="CYVIVEX.Kernel.Attributes.CYVIVEXAttribute"/> otherwise null.
        /// </returns>
        internal override CYVIVEX.Kernel.Attributes.CYVIVEXAttribute CreateAttributeInstance(MetaProperty metaProperty, int key)
        {
            CYVIVEX.Kernel.Attributes.CYVIVEXAttribute attribute = null;
            if (metaProperty != null && metaProperty.MetaAttribute != null)
            {
                // A null result, or a result that is not a CYVIVEXAttribute, leaves the method
                // returning null rather than throwing.
                attribute = metaProperty.MetaAttribute.CreateNewInstance(null, true) as CYVIVEX.Kernel.Attributes.CYVIVEXAttribute;
                if (attribute != null)
                {
                    attribute.Initialize(this, metaProperty, key);
                }
            }
            return attribute;
        }

        /// <summary>
        /// Loads the attributes of this instance.
        /// </summary>
        /// <returns>CYVIVEXClassList&lt; CYVIVEXAttribute&gt;.</returns>
        protected override CYVIVEXClassList<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute> LoadAttributes()
        {
            // Without an environment or data factory the object has no attributes, and an empty
            // list is returned instead of null.
            if (Environment != null && Environment.CYVIVEXDataFactory() != null)
            {
                return Environment.CYVIVEXDataFactory().AttributesByOwner(this);
            }
            return new CYVIVEXClassList<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute>();
        }

        /// <summary>
        /// Common base methode to do stuff after adding a relation in the derived object.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">The new child that was added.</param>
        internal virtual void InternalRelationAdded(Relationship relation, RelationalObject newChild)
        {
            // Handlers attached to RelationAdded run first, then the OnRelationAdded override,
            // then the change notification, so subscribers see the link before the object reports
            // itself changed.
            if (RelationAdded != null)
            {
                RelationAdded(this, new RelationChangedArgs(relation, newChild));
            }
            OnRelationAdded(relation, newChild);
            InternalOnObjectChanged();
        }

        /// <summary>
        /// Common base methode to do stuff after removing a relation in the derived object.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">The new child that was removed.</param>
        internal virtual void InternalRelationRemoved(Relationship relation, RelationalObject newChild)
        {
            // The order matches InternalRelationAdded: the event, then the override, then the
            // change notification.
            if (RelationRemoved != null)
            {
                RelationRemoved(this, new RelationChangedArgs(relation, newChild));
            }
            OnRelationRemoved(relation, newChild);
            InternalOnObjectChanged();
        }

        /// <summary>
        /// Common base methode to do stuff after adding this instance to a relation as child.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newParent">The new parent.</param>
        internal virtual void InternalAddedToRelationship(Relationship relation, RelationalObject newParent)
        {
            if (AddedToRelationship != null)
            {
                AddedToRelationship(this, new RelationChangedArgs(relation, newParent));
            }
            // Unlike the owner-side hooks, the child side also reports to the environment's event
            // manager and does not raise InternalOnObjectChanged.
            Environment.GetEventManager().OnInstanceAddedToRelationship(this, relation, newParent);
            OnAddedToRelationship(relation, newParent);
        }

        /// <summary>
        /// Common base methode to do stuff after removing this instance from a relation as child.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newParent">The new parent.</param>
        internal virtual void InternalRemovedFromRelationship(Relationship relation, RelationalObject newParent)
        {
            if (RemovedFromRelationship != null)
            {
                RemovedFromRelationship(this, new RelationChangedArgs(relation, newParent));
            }
            Environment.GetEventManager().OnInstanceRemovedFromRelationship(this, relation, newParent);
            OnRemovedFromRelationship(relation, newParent);
        }

        /// <summary>
        /// A replacement for the eventhandler which can be overwriden in derived classes.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">The new child.</param>
        [EventCustomizing(true)]
        protected virtual void OnRelationAdded(Relationship relation, RelationalObject newChild) { }

        /// <summary>
        /// A replacement for the eventhandler which can be overwriden in derived classes.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">The new child.</param>
        [EventCustomizing(true)]
        protected virtual void OnRelationRemoved(Relationship relation, RelationalObject newChild) { }

        /// <summary>
        /// A replacement for the eventhandler which can be overwriden in derived classes.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newParent">The new parent.</param>
        [EventCustomizing(true)]
        protected virtual void OnAddedToRelationship(Relationship relation, RelationalObject newParent) { }

        /// <summary>
        /// A replacement for the eventhandler which can be overwriden in derived classes.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newParent">The new parent.</param>
        [EventCustomizing(true)]
        protected virtual void OnRemovedFromRelationship(Relationship relation, RelationalObject newParent) { }
        #endregion

        #region properties
        private Dictionary<Guid, RelationItem> m_relations;

        private CYVIVEXClassList<RelationalObject> m_deletedReverseItems;

        /// <summary>
        /// Gets the relationships of this object.
        /// </summary>
        /// <value>The relations.</value>
        [TypeConverter(typeof(RelationsListConverter))]
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEXClassList<Relationship> Relations
        {
            get
            {
                if (MetaClass == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10301, this);
                    return new CYVIVEXClassList<Relationship>();
                }

                // Relationships come from the loaded items, not straight from
                // MetaClass.AllRelations, so a relation listed twice in the meta class appears
                // only once here.
                var relations = AllRelationItems();
                var targets = new CYVIVEXClassList<Relationship>();
                foreach (var target in relations)
                {
                    targets.Add(target.Value.RelationShip);
                }
                return targets;
            }
        }

        /// <summary>
        /// Gets the reverse relations of this object.
        /// </summary>
        /// <value>The relations.</value>
        [TypeConverter(typeof(RelationsListConverter))]
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEXClassList<Relationship> ReverseRelations
        {
            get
            {
                if (MetaClass == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10304, this);
                    return new CYVIVEXClassList<Relationship>();
                }

                // The reverse relations come straight from the meta class. No per-object items
                // exist for them.
                return MetaClass.AllReverseRelations;
            }
        }
        #endregion

        #region public functions
        /// <summary>
        /// Gets the list of related objects for the given relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesTo(Relationship relation, IComparer<BaseClass> comparer)
        {
            // Temporary instances, and any object while the environment is initializing, always
            // get an empty list. No relation items are loaded in that case.
            if (!TemporaryInstance && !Environment.IsInitializing())
            {
                if (relation == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10303, this);
                    return new CYVIVEXClassList<RelationalObject>();
                }

                try
                {
                    RelationItem item;
                    // A relation not declared on this object's meta class has no item and falls
                    // through to the empty list.
                    if (AllRelationItems().TryGetValue(relation.UID, out item))
                    {
                        return item.Children(comparer);
                    }
                }
                catch (Exception exception)
                {
                    // Failures while reading children are logged, not thrown. The caller gets an
                    // empty list and cannot tell it apart from "no children".
                    CYVIVEXKernel.LogException(151, this, exception);
                }
            }

            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Gets the list of related objects for the given relation.
        /// </summary>
        /// <param name="relationID">The System-relation identifier.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        internal virtual CYVIVEXClassList<RelationalObject> RelatesTo(SystemObjects relationID, IComparer<BaseClass> comparer)
        {
            if (!TemporaryInstance && !Environment.IsInitializing())
            {
                // This overload and the one below skip the null assertion here. A system relation
                // that cannot be resolved reaches the null check in RelatesTo(Relationship, ...).
                return RelatesTo(Environment.GetSystemRelation(relationID), comparer);
            }

            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Gets the list of related objects for the given relation.
        /// </summary>
        /// <param name="relationID">The System-relation identifier.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesTo(SystemObjects relationID)
        {
            if (!TemporaryInstance && !Environment.IsInitializing())
            {
                return RelatesTo(Environment.GetSystemRelation(relationID), null);
            }

            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Gets the list of related objects for the given relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesTo(Relationship relation)
        {
            return RelatesTo(relation, null);
        }

        /// <summary>
        /// Gets the list of related objects for the given relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesFrom(Relationship relation)
        {
            // The null check runs before the temporary or initializing check, so a null relation
            // is reported even when the result would be empty anyway.
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10305, this);
                return new CYVIVEXClassList<RelationalObject>();
            }

            if (!TemporaryInstance && !Environment.IsInitializing())
            {
                try
                {
                    // Only relations that point at this meta class are queried. Any other relation
                    // is logged as a warning and returns an empty list.
                    if (ReverseRelations.Contains(relation))
                    {
                        return relation.ReverseRelatedObjects(this);
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20306, this, "Relation=" + relation.ID);
                    }
                }
                catch (Exception exception)
                {
                    CYVIVEXKernel.LogException(153, this, exception);
                }
            }

            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Gets the list of related objects from the given relation.
        /// </summary>
        /// <param name="relationName">Name of the relationship.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesTo(string relationName)
        {
            return RelatesTo(relationName, null);
        }

        /// <summary>
        /// Gets the list of related objects from the given relation.
        /// </summary>
        /// <param name="relationName">Name of the relationship.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesTo(string relationName, IComparer<BaseClass> comparer)
        {
            if (string.IsNullOrWhiteSpace(relationName))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10302, this);
                return new CYVIVEXClassList<RelationalObject>();
            }

            try
            {
                Relationship relationship = null;
                // The name lookup uses Relations, which forces all relation items to load.
                if (TryGetRelationByName(relationName, out relationship))
                {
                    return RelatesTo(relationship, comparer);
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20301, this, "RelationName=" + relationName);
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(152, this, exception);
            }

            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Gets the list of related objects from the given relation.
        /// </summary>
        /// <param name="relationName">Name of the relationship.</param>
        /// <param name="relationship">The relationship.</param>
        /// <returns>True if the relationship exists, otherwise False.</returns>
        public virtual bool TryGetRelationByName(string relationName, out Relationship relationship)
        {
            relationship = null;
            foreach (Relationship relation in Relations)
            {
                // The match is exact and case-sensitive, and the first relationship with that name
                // wins.
                if (relation.Name.Equals(relationName))
                {
                    relationship = relation;
                    return true;
                }
            }
            return false;
        }              

        /// <summary>
        /// Gets the list of related objects from the given relation.
        /// </summary>
        /// <param name="relationName">Name of the relationship.</param>
        /// <returns>
        /// A list of related objects that match the secified relation.
        /// </returns>
        /// <see cref="Relationship"/>
        public virtual CYVIVEXClassList<RelationalObject> RelatesFrom(string relationName)
        {
            if (string.IsNullOrWhiteSpace(relationName))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10307, this);
                // The returned type names the same RelationalObject as elsewhere.
                return new CYVIVEXClassList<Kernel.RelationalObject>();
            }

            try
            {
                foreach (Relationship relation in ReverseRelations)
                {
                    // The first reverse relation with a matching name, compared exactly, is the
                    // one used.
                    if (relation.Name.Equals(relationName))
                    {
                        return RelatesFrom(relation);
                    }
                }

                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20307, this, "RelationName=" + relationName);
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(152, this, exception);
            }

            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Determines whether the specified child exists in the given relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">The child.</param>
        /// <returns>
        ///   <c>true</c> if the specified child exists in the relationship; otherwise, <c>false</c>.
        /// </returns>
        public bool ExistsInRelationship(Relationship relation, RelationalObject newChild)
        {
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10308, this);
                return false;
            }

            if (newChild == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10311, this);
                return false;
            }

            // Asks RelatesTo, so during initialization or for temporary instances this is always
            // false, whatever links exist.
            return RelatesTo(relation).Contains(newChild);
        }

        /// <summary>
        /// Determines whether this instance [can add relation] the specified relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">The new child.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can add relation] the specified relation; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsAddRelationAllowed(Relationship relation, RelationalObject newChild)
        {
            // A relation with no right-hand target type accepts any child, including a null one,
            // which ExistsInRelationship then asserts on. Otherwise the child's meta class must
            // derive from that target type. In both cases an existing link is refused, so the same
            // child is never added twice.
            if (relation?.TargetTypeRight == null || newChild?.MetaClass != null && newChild.MetaClass.IsDerivateOf(relation.TargetTypeRight))
            {
                return !ExistsInRelationship(relation, newChild);
            }
            return false;
        }

        /// <summary>
        /// Adds a object to a specified relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="newChild">A related object.</param>
        public virtual void AddRelation(Relationship relation, RelationalObject newChild)
        {
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10309, this);
                return;
            }

            if (newChild == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10312, this);
                return;
            }

            // Disallowed or duplicate adds return silently, with no assertion or warning.
            if (!IsAddRelationAllowed(relation, newChild))
            {
                return;
            }

            try
            {
                RelationItem item;
                if (AllRelationItems().TryGetValue(relation.UID, out item))
                {
                    // Events fire only when the delta store actually accepted the child. The owner
                    // is notified first, then the child, so both sides see the link after it
                    // exists.
                    if (item.AddDeltaChild(newChild))
                    {
                        InternalRelationAdded(relation, newChild);
                        newChild.InternalAddedToRelationship(relation, this);
                    }
                    else if (!Environment.IsInitializing())
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20312, this, "Relation=" + relation.ID);
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20309, this, "Relation=" + relation.ID);
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(154, this, e);
            }
        }

        /// <summary>
        /// Adds a object to a specified relation.
        /// </summary>
        /// <param name="relationName">Name of the relation.</param>
        /// <param name="newChild">A related object.</param>
        public virtual void AddRelation(string relationName, RelationalObject newChild)
        {
            // The length check does not cover null. A null name throws here, before the assertion
            // can run.
            if (relationName.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10313, this);
                return;
            }

            Relationship rel = null;

            if (TryGetRelationByName(relationName, out rel))
            {
                AddRelation(rel, newChild);
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20314, this, "relationName=" + relationName );
            }
        }

        /// <summary>
        /// Removes a related object from a relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="toRemove">The child object.</param>
        /// <returns>
        ///   <c>true</c> if the relation is removed; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool RemoveRelation(Relationship relation, RelationalObject toRemove)
        {
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10310, this);
                return false;
            }

            if (toRemove == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10317, this);
                return false;
            }

            try
            {
                RelationItem item;
                if (AllRelationItems().TryGetValue(relation.UID, out item))
                {
                    // Unlike AddRelation, the existence check runs after the item lookup. A link
                    // that is not present is logged and the method returns false, and no events
                    // fire.
                    if (ExistsInRelationship(relation, toRemove))
                    {
                        // The return value of RemoveDeltaChild is not checked. Events fire once
                        // existence has been confirmed.
                        item.RemoveDeltaChild(toRemove);
                        InternalRelationRemoved(relation, toRemove);
                        // The owner is notified before the child, the same order as in
                        // AddRelation.
                        toRemove.InternalRemovedFromRelationship(relation, this);
                        return true;
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20311, this, "relation=" + relation.ID );
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20310, this, "relation=" + relation.ID);
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(155, this, exception);
            }
            return false;
        }

        /// <summary>
        /// Removes the related object from the named relation.
        /// </summary>
        /// <param name="relationName">Name of the relation.</param>
        /// <param name="childToRemove">The child object.</param>
        /// <returns>
        ///   <c>true</c> if the relation is removed; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool RemoveRelation(string relationName, RelationalObject childToRemove)
        {
            if (relationName.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10314, this);
                return false;
            }

            Relationship rel = null;

            if (TryGetRelationByName(relationName, out rel))
            {
                return RemoveRelation(rel, childToRemove);
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20315, this, "relationName=" + relationName);
                return false;
            }
        }
        #endregion

        #region IPrimaryChild
        /// <summary>
        /// Gets all saved primary childs, automatically assigned to this object.
        /// </summary>
        /// <returns>A list with all saved primary childs.</returns>
        public override CYVIVEXClassList<BaseClass> PrimaryChilds()
        {
            var childs = base.PrimaryChilds();
            // Relation data records are primary children of their owner, so they are saved and
            // handled with it. This call loads all relation items.
            childs.AddRange(GetAllRelationData());
            return childs;
        }

        /// <summary>
        /// Gets all loaded primary childs, automatically assigned to this object.
        /// </summary>
        /// <returns>A list with all primary childs.</returns>
        public override CYVIVEXClassList<BaseClass> CurrentlyLoadedPrimaryChilds()
        {
            var childs = base.CurrentlyLoadedPrimaryChilds();
            // Uses only items already loaded, so this call never triggers a load.
            childs.AddRange(GetCurrentlyLoadedRelationData());
            return childs;
        }

        /// <summary>
        /// Gets all unsaved primary childs, automatically assigned to this object.
        /// </summary>
        /// <returns>A list with all unsaved primary childs.</returns>
        public override CYVIVEXClassList<BaseClass> UnsavedPrimaryChilds()
        {
            var childs = base.UnsavedPrimaryChilds();
            childs.AddRange(GetUnsavedRelationData()); 
            return childs;
        }

        /// <summary>
        /// Gets a value indicating whether this instance and its currently loaded relations are saved.
        /// </summary>
        public override bool IsSaved()
        {
            if (base.IsSaved())
            {
                // Only loaded items are checked. Relations that were never loaded cannot hold
                // unsaved changes.
                foreach (KeyValuePair<Guid, RelationItem> relationItem in CurrentlyLoadedRelationItems())
                {
                    if (relationItem.Value.Changed)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>If true the instance is enabled.</value>
        /// <remarks>If the contained meta class content is marked as System relevant the instance is not enabled. So no creation or any other operation is available even for admin.</remarks>
        public override bool Enabled
        {
            // A missing meta class disables the object outright, before any base checks run.
            get { return MetaClass != null && base.Enabled && !MetaClass.ContentIsSystemRelevant && !IsSystemObject; }
        }

        /// <summary>
        /// Deletes the reverse related objects and sets the state of this object to deleted.
        /// </summary>
        /// <returns><c>true</c> if the object was deleted, otherwise <c>false</c>.</returns>
        public override bool Delete()
        {
            // The reverse-linked data records are deleted before this object itself, so they are
            // already recorded for OwnerItemsToUpdateOnSave when the save runs.
            DeleteReverseRelatedObjects();
            return base.Delete();
        }

        /// <summary>
        /// Deletes the reverse related objects.
        /// </summary>
        protected virtual void DeleteReverseRelatedObjects()
        {
            var rels = new List<RelationalObject>();
            foreach (var rel in ReverseRelations)
            {
                // The data records are collected before DeleteAllItems is called, so the list
                // still holds them afterwards.
                CYVIVEXClassList<RelationData> data = rel.ReverseRelatedDataItems(this);
                rels.AddRange(data);
                data.DeleteAllItems();
            }

            if (rels.Count > 0)
            {
                lock (relationLock)
                {
                    // This accumulates across repeated deletes. AddRangeUnique keeps each record
                    // at most once.
                    if (m_deletedReverseItems == null)
                    {
                        m_deletedReverseItems = new CYVIVEXClassList<RelationalObject>();
                    }
                    m_deletedReverseItems.AddRangeUnique(rels);
                }
            }
        }

        internal override CYVIVEXClassList<BaseClass> OwnerItemsToUpdateOnSave()
        {
            CYVIVEXClassList<BaseClass> childs = new CYVIVEXClassList<BaseClass>();
            // A deleted object hands over only the reverse data records it deleted that are not
            // yet saved. Records reachable through reverse relations are no longer queried.
            if (IsDeleted)
            {
                if (m_deletedReverseItems != null)
                {
                    childs.AddRange(m_deletedReverseItems.DeletedItems().UnsavedItems());
                }
            }
            else
            {
                foreach (var rel in ReverseRelations)
                {
                    // System relations with no right-hand target type are skipped unless meta data
                    // editing is enabled.
                    if (!rel.IsSystemObject || rel.TargetTypeRight != null || Environment.MetaDataEditingEnabled())
                    {
                        CYVIVEXClassList<RelationData> data = rel.ReverseRelatedDataItems(this);
                        childs.AddRange(data.UnsavedItems());
                    }
                }
            }
            // Base items are merged uniquely, so a record found both here and by the base class is
            // saved once.
            childs.AddRangeUnique(base.OwnerItemsToUpdateOnSave());
            return childs;
        }

        /// <summary>
        /// Gets all documents of this object. To activate set the view in the meta class.
        /// </summary>
        [TypeConverter(typeof(DocumentListConverter))]
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEXClassList<DocumentClass> Documents
        {
            get
            {
                CYVIVEXClassList<DocumentClass> list = new CYVIVEXClassList<DocumentClass>();
                if (MetaClass != null)
                {
                    foreach (Relationship rel in MetaClass.AllDocumentRelations)
                    {
                        // The same document reached through several document relations appears
                        // only once in the list.
                        list.AddRangeUnique(RelatesTo(rel).ConvertToDocuments());
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Gets all documents of this object. Same as Documents.
        /// </summary>
        [TypeConverter(typeof(DocumentListConverter))]
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual CYVIVEXClassList<DocumentClass> AllDocuments
        {
            get
            {
                return Documents;
            }
        }

        /// <summary>
        /// Gets the relation item by the relationship.
        /// </summary>
        /// <param name="relationship">The relationship.</param>
        /// <returns></returns>
        internal virtual RelationItem GetRelationItem(Relationship relationship)
        {
            if (relationship == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10324, this);
                return null;
            }

            RelationItem relationItem = null;
            
            // Forces loading. A relationship not declared on this meta class gives null, with no
            // warning.
            if (AllRelationItems().TryGetValue(relationship.UID, out relationItem))
            {
                return relationItem;
            }

            return null;
        }

        /// <summary>
        /// Gets the relation data object by the relationship and the given child.
        /// </summary>
        /// <param name="relationship">The relationship.</param>
        /// <param name="child">The child.</param>
        /// <returns></returns>
        public virtual RelationData GetRelationDataObject(Relationship relationship, RelationalObject child)
        {
            RelationItem item = GetRelationItem(relationship);
            if (item != null)
            {
                // The item decides how to look up the record for this child, including a null
                // child.
                return item.RelationDataForChildItem(child);
            }
            return null;
        }

        /// <summary>
        /// Gets the relation data object by the relationship and the given child.
        /// </summary>
        /// <param name="relationName">Name of the relation.</param>
        /// <param name="child">The child.</param>
        /// <returns></returns>
        public virtual RelationData GetRelationDataObject(string relationName, RelationalObject child)
        {
            // The length check does not cover null. A null name throws before the assertion.
            if (relationName.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10318, this);
                return null;
            }

            Relationship rel = null;
            if (TryGetRelationByName(relationName, out rel))
            {
                return GetRelationDataObject(rel, child);
            }

            return null;
        }

        /// <summary>
        /// Gets the relation property for the given relation, the object in relation and the property name.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="childObject">The child in relation.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="iterateFullHierarchy">if set to <c>true</c> it will iterate upwards for other objects via inheritance</param>
        /// <returns></returns>
        public virtual BaseProperty GetRelationalProperty(Relationship relation, RelationalObject childObject, string propertyName, bool iterateFullHierarchy = false)
        {
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10325, this);
                return null;
            }

            if (propertyName.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10321, this);
                return null;
            }

            if (childObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10328, this);
                return null;
            }
                    
            RelationData relationData = GetRelationDataObject(relation, childObject);
            if (relationData != null)
            {
                BaseProperty result = null;
                // A property found on this object's own relation data wins over any inherited one.
                if (relationData.TryGetProperty(propertyName, out result))
                {
                    return result;
                }
            }

            // When enabled, the lookup walks up InheritOwner one level per call until it finds the
            // property or reaches an owner that is not a RelationalObject.
            if (iterateFullHierarchy && InheritOwner != null && InheritOwner is RelationalObject)
            {
                return (InheritOwner as RelationalObject).GetRelationalProperty(relation, childObject, propertyName, true);
            }

            return null;
        }

        /// <summary>
        /// Gets the relational property.
        /// </summary>
        /// <param name="relationName">Name of the relation.</param>
        /// <param name="childObject">The child object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="iterateFullHierarchy">if set to <c>true</c> [iterate full hierarchy].</param>
        /// <returns></returns>
        public virtual BaseProperty GetRelationalProperty(string relationName, RelationalObject childObject, string propertyName, bool iterateFullHierarchy = false)
        {
            if (relationName.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10319, this);
                return null;
            }

            if (propertyName.Length <= 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10321, this);
                return null;
            }

            if (childObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10322, this);
                return null;
            }
                   
            Relationship rel = null;
            if (TryGetRelationByName(relationName, out rel))
            {
                return GetRelationalProperty(rel, childObject, propertyName, iterateFullHierarchy);
            }
            return null;
        }

        /// <summary>
        /// Gets the relational properties for the specified relationship object pair.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="childObject">The child object.</param>
        /// <returns></returns>
        public virtual CYVIVEXPropertyList<BaseProperty> GetRelationalProperties(Relationship relation, RelationalObject childObject)
        {
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10326, this);
                return new CYVIVEXPropertyList<BaseProperty>();
            }

            if (childObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10329, this);
                return new CYVIVEXPropertyList<BaseProperty>();
            }

            RelationData relationData = GetRelationDataObject(relation, childObject);
            // A relationship without a DataMetaClass gives an empty list even when a data record
            // exists.
            if (relationData != null && relation.DataMetaClass != null)
            {
                return relationData.Properties;
            }

            return new CYVIVEXPropertyList<BaseProperty>();
        }

        /// <summary>
        /// Gets the relational properties.
        /// </summary>
        /// <param name="relationName">Name of the relation.</param>
        /// <param name="childObject">The child object.</param>
        /// <returns></returns>
        public virtual CYVIVEXPropertyList<BaseProperty> GetRelationalProperties(string relationName, RelationalObject childObject)
        {
            if (String.IsNullOrEmpty(relationName))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10320, this);
                return new CYVIVEXPropertyList<BaseProperty>();
            }

            if (childObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10323, this);
                return new CYVIVEXPropertyList<BaseProperty>();
            }

            Relationship rel = null;
            if (TryGetRelationByName(relationName, out rel))
            {
                return GetRelationalProperties(rel, childObject);
            }

            return new CYVIVEXPropertyList<BaseProperty>();
        }

        /// <summary>
        /// Gets all currently loaded, unsaved RelationData.
        /// </summary>
        /// <returns>All currently loaded, unsaved relational data.</returns>
        protected virtual CYVIVEXClassList<RelationData> GetUnsavedRelationData()
        {
            CYVIVEXClassList<RelationData> toSave = new CYVIVEXClassList<RelationData>();
            try
            {
                foreach (KeyValuePair<Guid, RelationItem> relationItem in CurrentlyLoadedRelationItems())
                {
                    // Items with a null value are skipped here. The other relation-data scans do
                    // not make this check.
                    if (relationItem.Value!=null)
                    {
                        toSave.AddRange(relationItem.Value.UnsavedRelationData());
                    }
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(156, this, exception);
            }

            return toSave;
        }

        /// <summary>
        /// Gets all RelationData, also the not loaded ones.
        /// </summary>
        /// <returns>All relational data.</returns>
        protected virtual CYVIVEXClassList<RelationData> GetAllRelationData()
        {
            CYVIVEXClassList<RelationData> toSave = new CYVIVEXClassList<RelationData>();

            try
            {
                foreach (KeyValuePair<Guid, RelationItem> relationItem in AllRelationItems())
                {
                    toSave.AddRange(relationItem.Value.RelationData());
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(157, this, exception);
            }

            return toSave;
        }

        /// <summary>
        /// Gets all currently loaded RelationData.
        /// </summary>
        /// <returns>All currently loaded, unsaved and saved relational data.</returns>
        protected virtual CYVIVEXClassList<RelationData> GetCurrentlyLoadedRelationData()
        {
            CYVIVEXClassList<RelationData> toSave = new CYVIVEXClassList<RelationData>();

            try
            {
                foreach (KeyValuePair<Guid, RelationItem> relationItem in CurrentlyLoadedRelationItems())
                {
                    toSave.AddRange(relationItem.Value.GetCurrentlyLoadedRelationData());
                }
            }
            catch (Exception exception)
            {
                CYVIVEXKernel.LogException(158, this, exception);
            }

            return toSave;
        }

        /// <summary>
        /// Reloads all temporary data.
        /// </summary>
        protected override void ReloadTemporaryData()
        {
            base.ReloadTemporaryData();
            lock (relationLock)
            {
                // Both caches are dropped. The next access rebuilds the relation items, and the
                // record of deleted reverse items is forgotten.
                m_relations = null;
                m_deletedReverseItems = null;
            }
        }
    }
}
