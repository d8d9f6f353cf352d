using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.Replication
{
    /// <summary>
    /// Abstract implementation of a <see cref="ReplicationConfiguration"/>. It can be rarely used for implementation. If so use cases like <see cref="DocumentReplication"/> 
    /// or <see cref="InstanceReplication"/>.
    /// </summary>
    public abstract class ReplicationConfiguration : ContentClass
    {
        #region Replication Event Handling


        /// <summary>
        /// Delegate that defines the prototype of the <c>Replicate</c> method.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ReplicatoinHandler(ReplicationConfiguration sender, ReplicationEventArgs e);

        /// <summary>
        /// Summary event that is raised after each replication instance as been done.
        /// </summary>
        public event ReplicatoinHandler ReplicationCompleted;

        /// <summary>
        /// Internal methoid that triggers the <c>Replication</c> event.
        /// </summary>
        /// <param name="result"></param>
        internal virtual void InernalReplicationCompleted(ReplicationResult result)
        {
            // A result is required because it is passed to both the environment's event manager
            // and local subscribers.
            if (result == null)
                throw new ArgumentNullException("ReplicationResult must not be null!");

            ReplicationEventArgs e = new ReplicationEventArgs() { Result = result };
            // The environment-wide notification is raised before the instance event.
            this.Environment.GetEventManager().OnReplicationCompleted(this, e);
            if (this.ReplicationCompleted != null)
                this.ReplicationCompleted(this, e);
        }
        #endregion

        #region Internal Methods and Properties

        /// <summary>
        /// Fixed <see cref="UID"/> of <see cref="MetaClass"/> ReplicationConfiguration
        /// </summary>
        public static Guid METACLASS_UID = new Guid("D7BFE944-5C79-42A6-9CF5-C159EBA65F31");

        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
                return metaClass.UID.Equals(METACLASS_UID);
            return false;
        }

        /// <summary>
        /// Gets the System MetaClass object of ReplicationConfiguration
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            return null;
        }

        #endregion


        #region Protected Methods and Properties

        /// <summary>
        /// gets the <see cref="MetaClass"/> the <see cref="ReplicationConfiguration"/> instance targets.
        /// </summary>
        /// <returns></returns>
        public abstract MetaClass GetTargetMetaClass();

        /// <summary>
        /// Method returns the collection of <see cref="MetaProperty"/> of the source to be replicated.
        /// This will used the set of <see cref="MetaProperty"/>s of the <see cref="ReplicationConfiguration"/> 
        /// if any  has been set; otherwise it  will take all <see cref="MetaProperties"/> the <see cref="TargetMetaClass"/> has.
        /// Overwrite this method if required diffrent.
        /// </summary>
        /// <returns></returns>		
        protected virtual CYVIVEXClassList<MetaProperty> ReplicationProperties()
        {
            CYVIVEXClassList<MetaProperty> props = new CYVIVEXClassList<MetaProperty>();
            CYVIVEXClassList<RelationalObject> replicationPropertiesRelations = this.RelatesTo(SystemObjects.SYSREL_REPLICATION_PROPERTIES);
            // Explicitly configured properties take priority. Only when none are configured are
            // all properties of the target class used.
            if (replicationPropertiesRelations != null && replicationPropertiesRelations.Count > 0)
            {
                foreach (RelationalObject propRelObj in replicationPropertiesRelations)
                {
                    // Configured properties are looked up by the related object's name on the
                    // target class, and unknown names are dropped by the validity check.
                    MetaProperty mProp = this.GetTargetMetaClass().GetMetaProperty(propRelObj.Name);
                    if (this.IsValidReplicationMetaProperty(mProp))
                    {
                        props.Add(mProp);
                    }
                }
            }
            else if (this.GetTargetMetaClass() != null)
            {
                CYVIVEXClassList<MetaProperty> mProps = this.GetTargetMetaClass().AllMetaProperties;
                if (mProps != null)
                {
                    foreach (MetaProperty mProp in mProps)
                    {
                        if (this.IsValidReplicationMetaProperty(mProp))
                        {
                            props.Add(mProp);
                        }
                    }
                }
            }
            return props;
        }

        /// <summary>
        /// Method that specifies wheather a <see cref="MetaProperty"/> will be replicated or not
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <returns></returns>
        protected virtual bool IsValidReplicationMetaProperty(MetaProperty metaProperty)
        {
            // Signature properties are never replicated.
            return metaProperty != null && !metaProperty.IsSignature;
        }

        /// <summary>
        /// Collects the objects related through the given system relation that are of type T, and
        /// returns true only if at least one was found.
        /// </summary>
        private bool LoadConfiguredRelationInformation<T>(SystemObjects key, out Relationship relationship, out List<T> relatedConfigs)
        {
            relatedConfigs = new List<T>();
            relationship = Environment.GetSystemRelation(key);
            if (relationship != null)
            {
                CYVIVEXClassList<RelationalObject> related = this.RelatesTo(relationship);
                if (related != null)
                {
                    foreach (RelationalObject obj in related)
                    {
                        if (obj is T)
                        {
                            // The cast goes through object because T is unconstrained.
                            T item = (T)(object)obj;
                            relatedConfigs.Add(item);
                        }
                    }
                }
            }
            return relatedConfigs.Count > 0;
        }

        /// <summary>
        /// Method that returns the set of configured  <see cref="ReferenceReplicationItem"/> objects.
        /// </summary>
        /// <returns></returns>
        protected virtual List<ReferenceReplicationItem> ReplicationReferences()
        {
            List<ReferenceReplicationItem> references = new List<ReferenceReplicationItem>();

            Relationship referenceRelation;
            List<InstanceReplication> referenceConfigs;
            if (LoadConfiguredRelationInformation(SystemObjects.SYSREL_REPLICATION_REFERENCE, out referenceRelation, out referenceConfigs))
            {
                foreach (InstanceReplication item in referenceConfigs)
                {
                    RelationData relData = this.GetRelationDataObject(referenceRelation, item);
                    if (relData != null)
                    {
                        string refName = "";
                        bool reverse = false;
                        // Both the reference name and the reverse flag must be readable from the
                        // relation data; otherwise the configuration entry is skipped.
                        if (relData.TryGetValue<string>(SystemStrings.REFERENCE, out refName) &&
                            relData.TryGetValue<bool>(SystemStrings.REVERSE, out reverse))
                        { 
                            references.Add(new ReferenceReplicationItem()
                            {
                                ReferenceName = refName,
                                Reverse = reverse,
                                TargetReplication = item
                            });
                        }
                    }
                }
            }
            return references;
        }

        /// <summary>
        /// Method that returns the set of configured  <see cref="RelationReplicationItem"/> objects.
        /// </summary>
        /// <returns></returns>
        protected virtual List<RelationReplicationItem> ReplicationRelations()
        {
            List<RelationReplicationItem> relations = new List<RelationReplicationItem>();

            Relationship relationConfigRelatonship;
            List<RelationReplication> relationConfigs;
            if (LoadConfiguredRelationInformation(SystemObjects.SYSREL_REPLICATION_RELATION, out relationConfigRelatonship, out relationConfigs))
            {
                foreach (RelationReplication item in relationConfigs)
                {
                    RelationData relData = this.GetRelationDataObject(relationConfigRelatonship, item);
                    if (relData != null)
                    {
                        bool reverse = false;
                        InstanceReplication replicationTarget = null;
                        // Only the reverse flag is required. A missing or invalid replication link
                        // leaves TargetReplication null, which means the related objects are
                        // linked rather than copied.
                        if (relData.TryGetValue<bool>(SystemStrings.REVERSE, out reverse))
                        {
                            string replicationProp;
                            if (this.Environment.TryGetSystemString(SystemStrings.REPLICATION, out replicationProp))
                            {
                                BaseClass target = relData.GetLinkedObject(replicationProp);
                                if (target != null && target is InstanceReplication)
                                    replicationTarget = (InstanceReplication)target;
                            }

                            relations.Add(new RelationReplicationItem()
                            {
                                RelationReplication = item,
                                Reverse = reverse,
                                TargetReplication = replicationTarget
                            });
                        }
                    }
                }
            }

            return relations;
        }
        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// Specifies the global replication enabled state.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                BaseProperty prop;
                // A missing or non-boolean ENABLED property reads as disabled.
                return this.TryGetSystemProperty(SystemStrings.ENABLED, typeof(Property<bool>), out prop) && ((Property<bool>)prop).Value;
            }
            set
            {
                BaseProperty prop;
                // Setting the value has no effect when the property is missing.
                if (this.TryGetSystemProperty(SystemStrings.ENABLED, typeof(Property<bool>), out prop))
                {
                    ((Property<bool>)prop).Value = value;
                }
            }
        }

        /// <summary>
        /// Method that copies the <see cref="RelationalObject"/><see cref="Property.BaseProperty"/> values from source
        /// to a target <see cref="RelationalObject"/> based on the <paramref name="source"/> configuration.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        protected virtual bool ReplicateProperties(RelationalObject source, RelationalObject target)
        {
            // False when either object is null. Otherwise it starts true and drops to false on the
            // first copy that fails.
            bool ok = false;
            if (source != null && target != null)
            {
                ok = true;

                CYVIVEXClassList<MetaProperty> repProps = this.ReplicationProperties();
                if (repProps != null)
                {
                    foreach (MetaProperty repMProp in repProps)
                    {
                        BaseProperty sourceProp, targetProp;
                        // A property missing on either side only logs a warning and does not
                        // change ok.
                        if (source.TryGetProperty(repMProp.Name, out sourceProp) && target.TryGetProperty(repMProp.Name, out targetProp))
                        {
                            // A property skipped by the hook counts as success.
                            if (this.PropertyReplicationEnabled(source, target, sourceProp))
                                ok &= this.CopyPropertyValue(sourceProp, targetProp);
                        }
                        else
                        {
                            CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20025, this, "Source- or Target Property not found!");
                        }
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Method called for par property replication customizing ability
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        [MethodCustomizing(true)]
        protected virtual bool PropertyReplicationEnabled(RelationalObject source, RelationalObject target, BaseProperty property)
        {
            return property != null;
        }

        /// <summary>
        /// Method called for copying the property value from source <see cref="Property.BaseProperty"/> to target
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        [MethodCustomizing(true)]
        protected virtual bool CopyPropertyValue(BaseProperty source, BaseProperty target)
        {
            try
            {
                if (source != null && target != null)
                {
                    // The copy is done with its second argument set to false.
                    source.CopyTo(target, false);
                    return true;
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(613, this, e);
            }
            return false;
        }

        /// <summary>
        /// 	Method that copies the required <see cref="MetaReference"/>s from source to target and  
        ///     return these replications or <c>NULL</c> if no replication has been executed
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        protected virtual List<ReplicationResult> ReplicateReferences(RelationalObject source, RelationalObject target)
        {
            List<ReplicationResult> refResults = new List<ReplicationResult>();
            if (source != null && target != null)
            {
                List<ReferenceReplicationItem> refs = this.ReplicationReferences();
                if (refs != null)
                {
                    foreach (ReferenceReplicationItem refItem in refs)
                    {
                        if (refItem.Reverse)
                        {
                            List<ReplicationResult> revRefResults = ReplicateReverseReference(source, target, refItem.ReferenceName, refItem.TargetReplication);
                            if (revRefResults != null)
                                refResults.AddRange(revRefResults);
                        }
                        else
                        {
                            ReplicationResult refResult = ReplicateForwardReference(source, target, refItem.ReferenceName, refItem.TargetReplication);
                            if (refResult != null)
                                refResults.Add(refResult);
                        }
                    }
                }

            }
            return refResults;
        }

        private ReplicationResult ReplicateForwardReference(RelationalObject source, RelationalObject target, string referenceName, InstanceReplication replication)
        {
            // Requires a reference name and a replication configuration for the referenced object.
            if (target != null && !String.IsNullOrEmpty(referenceName) && replication != null)
            {
                BaseProperty sourceProp, targetProp;
                if (source.TryGetProperty(referenceName, out sourceProp) && target.TryGetProperty(referenceName, out targetProp))
                {
                    if (sourceProp.MetaProperty != null && sourceProp.MetaProperty.MetaReference != null)
                    {
                        if (this.ReferenceReplicationEnabled(source, target, referenceName, false, sourceProp.MetaProperty.MetaReference.TargetMetaClass))
                        {
                            BaseClass linkedObject = source.GetLinkedObject(referenceName);
                            if (linkedObject != null && linkedObject is RelationalObject)
                            {
                                // The referenced object is replicated rather than shared, and the
                                // copy is linked to the new target.
                                ReplicationResult replicationResults = replication.Replicate((RelationalObject)linkedObject);
                                
                                if (replicationResults != null && replicationResults.Root != null)
                                {
                                    target.SetLinkedObject(referenceName, replicationResults.Root);
                                }
                                // The result is returned even when it has no root, and then the
                                // target's link is left unset.
                                return replicationResults;
                            }
                        }
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20026, this, "Source- or Target Property not found!");
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20027, this, "Source- or Target Property not found!");
                }
            }
            return null;
        }

        /// <summary>
        /// replicates reverse referenced objects
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="referenceName"></param>
        /// <param name="replication"></param>
        /// <returns></returns>
        private List<ReplicationResult> ReplicateReverseReference(RelationalObject source, RelationalObject target, string referenceName, InstanceReplication replication)
        {
            List<ReplicationResult> replicationResults = new List<ReplicationResult>();
            if (target != null && !String.IsNullOrEmpty(referenceName) && replication != null && 
                this.ReferenceReplicationEnabled(source, target, referenceName, true, replication.TargetMetaClass))
            {
                // Only objects of the replication's target class that refer to the source through
                // this reference are candidates.
                foreach (BaseClass fromObj in source.ReferencedByObjects(replication.TargetMetaClass, new string[] { referenceName }))
                {
                    if (fromObj is RelationalObject)
                    {
                        BaseClass linkedObject = fromObj.GetLinkedObject(referenceName);
                        // This repeats the check that the object's link points at this source
                        // before copying it.
                        if (linkedObject != null && linkedObject.Equals(source))
                        {
                            ReplicationResult replication_result = replication.Replicate((RelationalObject)fromObj);
                            if (replication_result != null && replication_result.Root != null)
                            {
                                // Each copy is pointed at the new target instead of the original
                                // source.
                                replication_result.Root.SetLinkedObject(referenceName, target);
                                replicationResults.Add(replication_result);
                            }
                        }
                    }
                }
            }
            return replicationResults;
        }

        /// <summary>
        /// Method called for par reference replication customizing ability
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="referenceName"></param>
        /// <param name="reverse"></param>
        /// <param name="referenceTargetMetaClass"></param>
        /// <returns></returns>
        [MethodCustomizing(true)]
        protected virtual bool ReferenceReplicationEnabled(RelationalObject source, RelationalObject target, string referenceName, bool reverse, MetaClass referenceTargetMetaClass)
        {
            return true;
        }

        /// <summary>
        /// replicates the relationsships based on configuration
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        protected virtual List<RelationReplicationResult> ReplicateRelations(RelationalObject source, RelationalObject target)
        {
            List<RelationReplicationResult> relResults = new List<RelationReplicationResult>();
            if (source != null && target != null)
            {
                List<RelationReplicationItem> relations = this.ReplicationRelations();
                if (relations != null)
                {
                    foreach (RelationReplicationItem relation in relations)
                    {
                        // Entries without a relation replication are skipped.
                        if (relation.RelationReplication != null)
                        {
                                List<RelationReplicationResult> replicationResults = relation.RelationReplication.ReplicateRelations(source, target, relation.Reverse, relation.TargetReplication);
                                if (replicationResults != null)
                                    relResults.AddRange(replicationResults);
                        }
                    }
                }
            }
            return relResults;
        }

        #endregion

        #region Protected Classes

        /// <summary>
        /// The <see cref="BaseReplicationItem"/> serves the basic informations for configuring the replication of relations and references.
        /// </summary>
        protected abstract class BaseReplicationItem
        {
            /// <summary>
            /// Consturctor of BaseReplicationItem
            /// </summary>
            protected BaseReplicationItem() { }

            /// <summary>
            /// True if the replication should be performed on the inverse part the relation / reference, otherwise False.
            /// </summary>
            public bool Reverse { get; set; }

            /// <summary>
            /// The prefered <see cref="InstanceReplication"/> to be applied for replicating the source items. it be be the 
            /// related <see cref="RelationReplication"/> itself or via <see cref="RelationData"/> objects.
            /// </summary>
            public InstanceReplication TargetReplication { get; set; }
        }

        /// <summary>
        /// Specialized <see cref="BaseReplicationItem"/> to be used for configuring the replication of references.
        /// </summary>
        protected class ReferenceReplicationItem : BaseReplicationItem
        {
            /// <summary>
            /// Konstruktor
            /// </summary>
            public ReferenceReplicationItem() { }

            /// <summary>
            /// The name of the <see cref="Property.BaseProperty"/> of type <see cref="Property.MetaProperty.MetaReference"/> is the reference
            /// </summary>
            public string ReferenceName { get; set; }
        }

        /// <summary>
        /// Specialized <see cref="BaseReplicationItem"/> to be used to configure the replications of relations.
        /// </summary>
        protected class RelationReplicationItem : BaseReplicationItem
        {
            /// <summary>
            /// Konstruktor
            /// </summary>
            public RelationReplicationItem() { }

            /// <summary>
            /// The <see cref="RelationReplication"/> to be used to perform the replication
            /// </summary>
            public RelationReplication RelationReplication { get; set; }
        }

        #endregion
    }
}
