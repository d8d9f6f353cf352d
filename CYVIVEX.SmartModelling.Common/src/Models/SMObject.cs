using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.Models.Code;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// A smart model: the studio's in-memory form of one kernel object (a meta class, meta property,
    /// selective list, query, ...). UBIKID is the kernel UID of the object it stands for, so two
    /// instances describe the same object when their UBIKIDs match (SoftEquals), even when one is a
    /// copy of the other. Models refer to each other directly; a set of them is held by a Situation
    /// and written with the DataContractSerializer keeping object references.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(SMMetaClass))]
    [KnownType(typeof(SMClassification))]
    [KnownType(typeof(SMMetaProperty))]
    [KnownType(typeof(SMMetaClass2MetaProperty))]
    [KnownType(typeof(SMRelation))]
    [KnownType(typeof(SMSelectiveList))]
    [KnownType(typeof(SMSelectiveItem))]
    [KnownType(typeof(SMUnit))]
    [KnownType(typeof(SMUnitItem))]
    [KnownType(typeof(SMInstance))]
    [KnownType(typeof(SMProperty))]
    [KnownType(typeof(SMQuery))]
    [KnownType(typeof(SMQueryItem))]
    [KnownType(typeof(SMApplication))]
    [KnownType(typeof(SMContext))]
    [KnownType(typeof(SMWorkflow))]
    [KnownType(typeof(SMScopedMetaClass))]
    [KnownType(typeof(SMScopedMetaProperty))]
    [KnownType(typeof(SMScopedQuery))]
    [KnownType(typeof(SMScopedQueryItem))]
    [KnownType(typeof(SMScopedInstance))]
    [KnownType(typeof(SMScopedConnection))]
    [KnownType(typeof(SMMetaProxy))]
    [KnownType(typeof(SMMetaProxyProperty))]
    [KnownType(typeof(SMCodeSnippetCustom))]
    [KnownType(typeof(SMCodeSnippetEvent))]
    [KnownType(typeof(SMCodeSnippetMethod))]
    [KnownType(typeof(SMCodeSnippetProperty))]
    public abstract class SMObject
    {
        /// <summary>
        /// Run-time notes on the model (e.g. where it was loaded from); not written with it.
        /// </summary>
        [IgnoreDataMember]
        private Dictionary<string, object> _tags;

        [DataMember]
        private Dictionary<string, string> _descriptionsByLanguage;

        /// <summary>
        /// UID of the kernel object this model stands for.
        /// </summary>
        [DataMember]
        public Guid UBIKID { get; set; }

        [DataMember]
        public string Namespace { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Marks the model as deleted; it stays where it is until the deletion is released.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// True once the models this one links to directly (parent, owner, targets) are filled in,
        /// false for a bare descriptor that only names the object.
        /// </summary>
        [DataMember]
        public bool AreDirectDependenciesSpecified { get; set; }

        /// <summary>
        /// True once the model's own lists (properties, items, scopes, ...) are filled in.
        /// </summary>
        [DataMember]
        public bool AreExtendedDetailsSpecified { get; set; }

        /// <summary>
        /// The description per language code (the project's languages).
        /// </summary>
        public Dictionary<string, string> DescriptionsByLanguage
        {
            get { return _descriptionsByLanguage ?? (_descriptionsByLanguage = new Dictionary<string, string>()); }
        }

        /// <summary>
        /// Namespace and name, as the studio shows a model.
        /// </summary>
        public virtual string DisplayText
        {
            get { return string.IsNullOrEmpty(Namespace) ? Name : Namespace + "." + Name; }
        }

        /// <summary>
        /// Stores a value under a key on this model (e.g. where it was loaded from); null removes it.
        /// </summary>
        public void SetTag(string key, object value)
        {
            if (_tags == null) _tags = new Dictionary<string, object>();
            if (value == null) _tags.Remove(key);
            else _tags[key] = value;
        }

        public object GetTag(string key)
        {
            object value = null;
            if (_tags != null) _tags.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// True when the other model stands for the same kernel object: the same UBIKID and one of
        /// the two types derived from the other (a classification is a meta class).
        /// </summary>
        public virtual bool SoftEquals(object obj)
        {
            var other = obj as SMObject;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return UBIKID == other.UBIKID
                && (GetType().IsInstanceOfType(other) || other.GetType().IsInstanceOfType(this));
        }

        /// <summary>
        /// A copy of this model alone: lists and linked models are shared with the original.
        /// </summary>
        public SMObject ShallowClone()
        {
            SMObject clone = (SMObject)MemberwiseClone();
            if (_tags != null) clone._tags = new Dictionary<string, object>(_tags);
            return clone;
        }

        /// <summary>
        /// A copy with lists of its own: adding to or removing from the copy's lists leaves the
        /// original as it is; the listed and linked models are the same instances.
        /// </summary>
        public SMObject Clone()
        {
            SMObject clone = ShallowClone();
            clone.CopyLists();
            return clone;
        }

        /// <summary>
        /// A copy of this model and of every model it reaches, with the links between them kept.
        /// </summary>
        public SMObject DeepClone()
        {
            var serializer = new DataContractSerializer(typeof(SMObject), null, int.MaxValue, false, true, null);
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                stream.Position = 0;
                var clone = (SMObject)serializer.ReadObject(stream);
                if (_tags != null) clone._tags = new Dictionary<string, object>(_tags);
                return clone;
            }
        }

        /// <summary>
        /// Replaces the lists of a fresh shallow copy by copies of them (see Clone).
        /// </summary>
        protected virtual void CopyLists()
        {
            if (_descriptionsByLanguage != null) _descriptionsByLanguage = new Dictionary<string, string>(_descriptionsByLanguage);
        }

        public override string ToString()
        {
            return DisplayText ?? base.ToString();
        }
    }
}
