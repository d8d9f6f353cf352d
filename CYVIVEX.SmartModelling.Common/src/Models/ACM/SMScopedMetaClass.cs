using System;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.Enum;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A meta class scoped into an application context: whether objects of it may be created
    /// there, how deleting them is handled, which of its meta properties and classifications the
    /// context shows.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMScopedMetaClass : SMScopedObject<SMMetaClass>, ISMContextScope
    {
        [DataMember]
        private SMCollection<SMScopedMetaProperty> _scopedProperties = new SMCollection<SMScopedMetaProperty>();

        [DataMember]
        private SMCollection<SMClassification> _scopedClassifications = new SMCollection<SMClassification>();

        [DataMember]
        public SMContext Context { get; set; }

        [DataMember]
        public bool CreationAllowed { get; set; }

        [DataMember]
        public SMACMDeleteConfig DeleteConfig { get; set; }

        public SMMetaClass TargetMetaClass
        {
            get { return SMObject; }
        }

        /// <summary>
        /// The scoped class, as the subject a scope editor opens.
        /// </summary>
        public SMObject SubjectMetaClass
        {
            get { return SMObject; }
        }

        public SMCollection<SMScopedMetaProperty> ScopedProperties
        {
            get { return _scopedProperties ?? (_scopedProperties = new SMCollection<SMScopedMetaProperty>()); }
        }

        public SMCollection<SMClassification> ScopedClassifications
        {
            get { return _scopedClassifications ?? (_scopedClassifications = new SMCollection<SMClassification>()); }
        }

        /// <summary>
        /// Puts the meta property into this scope and returns its scoped form; a property already in
        /// the scope is not added twice (its scoped form is returned).
        /// </summary>
        public SMScopedMetaProperty ScopeProperty(SMMetaProperty metaProperty)
        {
            var scoped = ScopedProperties.FirstOrDefault(sp => sp.SMObject != null && sp.SMObject.SoftEquals(metaProperty));
            if (scoped == null)
            {
                scoped = CommonAccess.SmartModelFactory.CreateScopedMetaPropertySmartModel(metaProperty, this);
                ScopedProperties.Add(scoped);
            }
            return scoped;
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _scopedProperties = new SMCollection<SMScopedMetaProperty>(ScopedProperties);
            _scopedClassifications = new SMCollection<SMClassification>(ScopedClassifications);
        }
    }
}
