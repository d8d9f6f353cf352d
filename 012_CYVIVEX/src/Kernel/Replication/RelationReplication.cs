using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel.Replication
{
    /// <summary>
    /// This kind ReplicationConfiguration will copy a RelationDataObjects including its PropertyValues and References
    /// to to a new <see cref="RelationData"/> instance of a <see cref="Relationship"/> this
    /// replication instance is configured for 
    /// </summary>
    public class RelationReplication : ReplicationConfiguration
    {
        #region Constants

        /// <summary>
        /// Fixed <see cref="UID"/> of <see cref="MetaClass"/> DataReplicationRelation
        /// </summary>
        public static Guid METACLASS_UID = new Guid("823B3934-B849-40D1-BAB4-175BE3AC4EA8");

        #endregion

        #region Private Members

        /// <summary>
        /// Cached system names of the left and right UID properties on relation data, resolved on
        /// first use.
        /// </summary>
        private string mLeftPropName;
        private string mRightPropName;

        #endregion

        internal new static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
                return metaClass.UID.Equals(METACLASS_UID);
            return false;
        }

        /// <summary>
        /// Gets the System MetaClass object of ReplicationConfig
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            return null;
        }

        /// <summary>
        /// Gets the target <see cref="MetaClass"/> of the <see cref="ReplicationConfiguration"/>. For <see cref="RelationReplication"/> this
        /// is the <see cref="Property.MetaProperty.DataMetaClass"/> of the <see cref="Property.MetaProperty"/> of type <see cref="Relationship"/> this
        /// replication targets 
        /// </summary>
        /// <returns></returns>
        public override MetaClass GetTargetMetaClass()
        {
            // The target of a relation replication is the data class of the relationship, meaning
            // the class of its RelationData objects.
            if (this.Relation != null)
                return this.Relation.DataMetaClass;
            return null;
        }

        /// <summary>
        /// Method that specifies wheather a <see cref="MetaProperty"/> will be replicated or not
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <returns></returns>
        protected override bool IsValidReplicationMetaProperty(MetaProperty metaProperty)
        {
            if (base.IsValidReplicationMetaProperty(metaProperty) && metaProperty != null && !String.IsNullOrEmpty(metaProperty.Name))
            {
                bool ok = true;

                // get SysNameProperties if requered
                if (mLeftPropName == null)
                {
                    ok = Environment.TryGetSystemString(SystemStrings.RELLEFTUID, out mLeftPropName);
                    ok &= Environment.TryGetSystemString(SystemStrings.RELRIGHTUID, out mRightPropName);
                }

                // check if all PropNames are found
                if (ok)
                {
                    // The left and right UID properties are never copied, because they identify
                    // which objects the relation data connects.
                    return !metaProperty.Name.Equals(mLeftPropName) && !metaProperty.Name.Equals(mRightPropName);
                }
            }
            return false;
        }


        #region Public Properties

        /// <summary>
        /// The Relationship this instance will replicate.
        /// </summary>
        public virtual Relationship Relation
        {
            get
            {
                BaseClass target = this.GetLinkedObject(SystemStrings.RELATION);
                if (target != null && target is Relationship)
                    return (Relationship)target;
                return null;
            }
            set
            {
                this.SetLinkedObject(SystemStrings.RELATION, value);
            }
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Replicates the given <see cref="RelationData"/> instance to the given <see cref="RelationData"/> within this <see cref="ReplicationConfiguration"/> instance.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public virtual ReplicationResult Replicate(RelationData source, RelationData target)
        {
            // Returns null instead of an empty result when either side is missing.
            if (source != null && target != null)
            {
                ReplicationResult replication = new ReplicationResult()
                {
                    Root = target,
                    OK = this.ReplicateProperties(source, target),
                    References = this.ReplicateReferences(source, target),
                    Relations = this.ReplicateRelations(source, target)
                };
                return replication;
            }
            return null;
        }

        /// <summary>
        /// Replicates the given <c>source</c> and <c>target</c> the given <see cref="RelationReplication"/> configuration.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="reverse"></param>
        /// <param name="targetReplication"></param>
        public virtual List<RelationReplicationResult> ReplicateRelations(RelationalObject source, RelationalObject target, bool reverse, InstanceReplication targetReplication = null)
        {
            List<RelationReplicationResult> results = new List<RelationReplicationResult>();
            if (source != null && source.MetaClass != null && this.Relation != null)
            {
                // Forward replicates objects this source relates to; reverse replicates objects
                // that relate to the source.
                if (!reverse)
                {
                    results = ReplicateForwardRelations(source, target, targetReplication);
                }
                else
                {
                    results = ReplicateReverseRelations(source, target, targetReplication);
                }
            }
            return results;
        }

        private List<RelationReplicationResult> ReplicateForwardRelations(RelationalObject source, RelationalObject target, InstanceReplication targetReplication)
        {
            List<RelationReplicationResult> results = new List<RelationReplicationResult>();
            Relationship relation = this.Relation;
            // The relation must be one of the source class's relations. Otherwise nothing is
            // replicated and the list stays empty.
            if (source != null && target != null && relation != null && source.MetaClass.AllRelations.Contains(relation) && this.ReplicationAllowed(source, target, relation, false, targetReplication))
            {
                CYVIVEXClassList<RelationalObject> objects = source.RelatesTo(relation);
                foreach (RelationalObject child in objects)
                {
                    if (this.ForwardRelationDataReplicationEnabled(source, target, child, relation, targetReplication))
                    {
                        RelationData source_rel = source.GetRelationDataObject(relation, child);
                        RelationData target_rel = null;
                        RelationReplicationResult relResult = null;
                        // Without a target replication, the new target links to the same child
                        // objects as the source. With one, each child is first replicated and the
                        // copy is linked instead.
                        if (targetReplication == null)
                        {
                            // The relation must be added before its data object can be fetched for
                            // copying.
                            target.AddRelation(relation, child);
                            target_rel = target.GetRelationDataObject(relation, child);
                            relResult = new RelationReplicationResult() {
                                Root = null,
                                OK = true
                            };
                        }
                        else
                        {
                            ReplicationResult childRes = targetReplication.Replicate(child);
                            // If the child replication produced no root, no link is made and no
                            // result entry is added for this child.
                            if (childRes != null && childRes.Root != null)
                            {
                                target.AddRelation(relation, childRes.Root);
                                target_rel = target.GetRelationDataObject(relation, childRes.Root);
                                relResult = new RelationReplicationResult(childRes);
                            }
                        }
                        ReplicationResult result = null;
                        // Relation data is copied only when both sides have a data object;
                        // otherwise RelationData stays null in the entry.
                        if (source_rel != null && target_rel != null)
                        {
                            result = this.Replicate(source_rel, target_rel);
                        }
                        if (relResult != null)
                        {
                            relResult.RelationData = result;
                            results.Add(relResult);
                        }

                    }
                }
            }
            return results;
        }

        private List<RelationReplicationResult> ReplicateReverseRelations(RelationalObject source, RelationalObject target, InstanceReplication targetReplication)
        {
            List<RelationReplicationResult> results = new List<RelationReplicationResult>();
            Relationship relation = this.Relation;
            // The reverse direction requires the relation among the class's reverse relations.
            if (source != null && target != null && relation != null && relation != null && source.MetaClass.AllReverseRelations.Contains(relation) && this.ReplicationAllowed(source, target, relation, true, targetReplication))
            {
                CYVIVEXClassList<RelationalObject> objects = source.RelatesFrom(relation);
                foreach (RelationalObject parent in objects)
                {
                    if (this.ReverseRelationDataReplicationEnabled(source, target, parent, relation, targetReplication))
                    {
                        // In the reverse direction the relation data belongs to the parent, keyed
                        // by the source as child.
                        RelationData source_rel = parent.GetRelationDataObject(relation, source);
                        RelationData target_rel = null;
                        RelationReplicationResult relResult = null;
                        if (targetReplication == null)
                        {
                            // With no target replication, the existing parent object is changed to
                            // also relate to the new target.
                            parent.AddRelation(relation, target);
                            target_rel = parent.GetRelationDataObject(relation, target);
                            // Root is the existing parent, unlike the forward case where Root is
                            // null.
                            relResult = new RelationReplicationResult() {
                                Root = parent,
                                OK = true
                            };
                        }
                        else
                        {
                            ReplicationResult parentRes = targetReplication.Replicate(parent);
                            if (parentRes != null && parentRes.Root != null)
                            {
                                // The replicated parent, not the original, is linked to the new
                                // target.
                                parentRes.Root.AddRelation(relation, target);
                                target_rel = parentRes.Root.GetRelationDataObject(relation, target);

                                relResult = new RelationReplicationResult(parentRes);
                            }
                        }
                        ReplicationResult result = null;
                        if (source_rel != null && target_rel != null)
                        {
                            result = this.Replicate(source_rel, target_rel);
                        }
                        if (relResult != null)
                        {
                            relResult.RelationData = result;
                            results.Add(relResult);
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Method indicates the whether the replication is allowd or not to prevent replication through the DataReplication on
        /// specified <see cref="RelationalObject"/> instances
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="relation"></param>
        /// <param name="reverse"></param>
        /// <param name="targetReplication"></param>
        /// <returns></returns>
        protected virtual bool ReplicationAllowed(RelationalObject source, RelationalObject target, Relationship relation, bool reverse, InstanceReplication targetReplication)
        {
            try
            {
                // Exceptions from the customization hook are logged and treated as not allowed.
                return this.Enabled &&
                   this.RelationReplicationEnabled(source, target, relation, reverse, targetReplication);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(614, this, e);
            }
            return false;
        }
        /// <summary>
        /// Method called for customizing wheather the source objescts relation dataobject should be replicated or not
        /// </summary>
        [MethodCustomizing(true)]
        protected virtual bool RelationReplicationEnabled(RelationalObject source, RelationalObject target, Relationship relation, bool reverse, InstanceReplication targetReplication)
        {
            return true;
        }


        /// <summary>
        /// Method called for customizing wheather the source objescts child dataobject should be replicated or not
        /// </summary>
        [MethodCustomizing(true)]
        protected virtual bool ForwardRelationDataReplicationEnabled(RelationalObject sourceParent, RelationalObject targetParent, RelationalObject sourceChild, Relationship relation, InstanceReplication targetReplication)
        {
            return true;
        }


        /// <summary>
        ///  Method called for customizing wheather the source objescts parent dataobject should be replicated or not
        /// </summary>
        [MethodCustomizing(true)]
        protected virtual bool ReverseRelationDataReplicationEnabled(RelationalObject sourceChild, RelationalObject targetChild, RelationalObject sourceParent, Relationship relation, InstanceReplication targetReplication)
        {
            return true;
        }


        #endregion
    }
}
