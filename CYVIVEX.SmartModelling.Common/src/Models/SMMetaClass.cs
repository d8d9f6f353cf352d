using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.Code;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a kernel meta class: its parent class, its own meta properties (through
    /// SMMetaClass2MetaProperty links), the relations it is the left side of, the classifications it
    /// implements, its instances, its code and the meta proxy that maps it to interface data.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMMetaClass : SMObject, IScopable
    {
        [DataMember]
        private SMCollection<SMMetaClass2MetaProperty> _metaProperties = new SMCollection<SMMetaClass2MetaProperty>();

        [DataMember]
        private SMCollection<SMRelation> _relations = new SMCollection<SMRelation>();

        [DataMember]
        private SMCollection<SMClassification> _classifications = new SMCollection<SMClassification>();

        [DataMember]
        private SMCollection<SMInstance> _instances = new SMCollection<SMInstance>();

        /// <summary>
        /// The class this one inherits from.
        /// </summary>
        [DataMember]
        public SMMetaClass Parent { get; set; }

        [DataMember]
        public byte[] Icon { get; set; }

        [DataMember]
        public SMCode Code { get; set; }

        [DataMember]
        public SMMetaProxy MetaProxy { get; set; }

        /// <summary>
        /// The class's own meta properties; inherited ones are listed by AllMetaProperties.
        /// </summary>
        public SMCollection<SMMetaClass2MetaProperty> MetaProperties
        {
            get { return _metaProperties ?? (_metaProperties = new SMCollection<SMMetaClass2MetaProperty>()); }
        }

        /// <summary>
        /// The relations that start at this class (it is their left target).
        /// </summary>
        public SMCollection<SMRelation> Relations
        {
            get { return _relations ?? (_relations = new SMCollection<SMRelation>()); }
        }

        /// <summary>
        /// The classifications this class implements.
        /// </summary>
        public SMCollection<SMClassification> Classifications
        {
            get { return _classifications ?? (_classifications = new SMCollection<SMClassification>()); }
        }

        public SMCollection<SMInstance> Instances
        {
            get { return _instances ?? (_instances = new SMCollection<SMInstance>()); }
        }

        /// <summary>
        /// How many inheritance steps lead from this class up to the given one: 0 for the class
        /// itself, 1 for its parent, ...; int.MaxValue when the given class is not among its
        /// ancestors (or is null).
        /// </summary>
        public int AssignableDistance(SMMetaClass ancestor)
        {
            if (ancestor == null) return int.MaxValue;
            int distance = 0;
            var visited = new HashSet<SMMetaClass>();
            for (var mc = this; mc != null && visited.Add(mc); mc = mc.Parent, distance++)
            {
                if (mc.SoftEquals(ancestor)) return distance;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// The meta property links of the class and of its ancestors, the class's own first; a
        /// property linked on several levels is listed once, at the nearest.
        /// </summary>
        public List<SMMetaClass2MetaProperty> AllMetaProperties()
        {
            var result = new List<SMMetaClass2MetaProperty>();
            var visited = new HashSet<SMMetaClass>();
            for (var mc = this; mc != null && visited.Add(mc); mc = mc.Parent)
            {
                foreach (var mc2mp in mc.MetaProperties)
                {
                    if (!result.Any(r => r.MetaProperty != null && r.MetaProperty.SoftEquals(mc2mp.MetaProperty)))
                        result.Add(mc2mp);
                }
            }
            return result;
        }

        /// <summary>
        /// Links a copy of the meta property (same UBIKID) to this class at the given position (-1
        /// or beyond the end: last). Refused (false) when the class, itself or through an ancestor,
        /// already has that property.
        /// </summary>
        public bool AddCopyOfMetaProperty(SMMetaProperty metaProperty, int index)
        {
            if (metaProperty == null) return false;
            if (AllMetaProperties().Any(mp => mp.MetaProperty != null && mp.MetaProperty.SoftEquals(metaProperty)))
                return false;

            var copy = (SMMetaProperty)metaProperty.Clone();
            var link = CommonAccess.SmartModelFactory.CreateMetaClass2MetaPropertySmartModel(Guid.NewGuid(), this, copy);
            if (index < 0 || index > MetaProperties.Count)
                MetaProperties.Add(link);
            else
                MetaProperties.Insert(index, link);
            return true;
        }

        /// <summary>
        /// True when the class or one of its ancestors implements the classification.
        /// </summary>
        public bool ImplementsClassification(SMClassification classification)
        {
            if (classification == null) return false;
            var visited = new HashSet<SMMetaClass>();
            for (var mc = this; mc != null && visited.Add(mc); mc = mc.Parent)
            {
                if (mc.Classifications.Any(c => c.SoftEquals(classification))) return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the classification to the class's own classifications and records it; the log is
        /// empty when the class implements it already.
        /// </summary>
        public SmartModelChangeLog ImplementClassification(SMClassification classification)
        {
            var changes = new SmartModelChangeLog(true);
            if (classification != null && !ImplementsClassification(classification))
            {
                Classifications.Add(classification);
                changes.Add(this, DependencyAdded.Instance);
                changes.Add(classification, DependencySet.Instance);
            }
            return changes;
        }

        /// <summary>
        /// Takes the classification out of the class's own classifications and records it; the log
        /// is empty when the class does not list it itself (an inherited one cannot be exempted here).
        /// </summary>
        public SmartModelChangeLog ExemptClassification(SMClassification classification)
        {
            var changes = new SmartModelChangeLog(true);
            if (classification != null && Classifications.RemoveAll(c => c.SoftEquals(classification)) > 0)
            {
                changes.Add(this, DependencyRemoved.Instance);
                changes.Add(classification, DependencySet.Instance);
            }
            return changes;
        }

        /// <summary>
        /// The relations from this class (or an ancestor) to the given class (or an ancestor of it),
        /// nearest first: sorted by the inheritance distance on both ends. With no right class,
        /// every relation of the class and its ancestors.
        /// </summary>
        public List<SMRelation> SortedCompatibleRelations(SMMetaClass right)
        {
            var candidates = new List<Tuple<SMRelation, int, int>>();
            int leftDistance = 0;
            var visited = new HashSet<SMMetaClass>();
            for (var mc = this; mc != null && visited.Add(mc); mc = mc.Parent, leftDistance++)
            {
                foreach (var relation in mc.Relations)
                {
                    int rightDistance = right == null ? 0 : right.AssignableDistance(relation.RightTargetMetaClass);
                    if (rightDistance == int.MaxValue) continue;
                    if (candidates.Any(c => c.Item1.SoftEquals(relation))) continue;
                    candidates.Add(Tuple.Create(relation, leftDistance, rightDistance));
                }
            }
            return candidates.OrderBy(c => c.Item2 + (long)c.Item3).ThenBy(c => c.Item2).Select(c => c.Item1).ToList();
        }

        /// <summary>
        /// A new relation from this class to the given one, named after both; it is not added to
        /// Relations (the caller does that when the relation is kept).
        /// </summary>
        public SMRelation CreateNewRelation(SMMetaClass right)
        {
            var relation = CommonAccess.SmartModelFactory.CreateRelationSmartModel(
                Guid.NewGuid(), Namespace, Name + "_" + right?.Name, Name + " -> " + right?.Name, this, right);
            return relation;
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _metaProperties = new SMCollection<SMMetaClass2MetaProperty>(MetaProperties);
            _relations = new SMCollection<SMRelation>(Relations);
            _classifications = new SMCollection<SMClassification>(Classifications);
            _instances = new SMCollection<SMInstance>(Instances);
        }
    }
}
