using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Base of the typed selectable values. Every concrete item type must be listed as known so
    /// both serializers can handle it.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(TypedSelectiveItem<string>))]
    [KnownType(typeof(TypedSelectiveItem<int>))]
    [KnownType(typeof(TypedSelectiveItem<bool>))]
    [KnownType(typeof(TypedSelectiveItem<DateTime>))]
    [KnownType(typeof(TypedSelectiveItem<Guid>))]
    [KnownType(typeof(TypedSelectiveItem<double>))]
    [KnownType(typeof(TypedSelectiveItem<GeoData>))]
    [XmlInclude(typeof(TypedSelectiveItem<string>))]
    [XmlInclude(typeof(TypedSelectiveItem<int>))]
    [XmlInclude(typeof(TypedSelectiveItem<bool>))]
    [XmlInclude(typeof(TypedSelectiveItem<DateTime>))]
    [XmlInclude(typeof(TypedSelectiveItem<Guid>))]
    [XmlInclude(typeof(TypedSelectiveItem<double>))]
    [XmlInclude(typeof(TypedSelectiveItem<GeoData>))]
    public abstract class SelectiveItem : IEquatable<SelectiveItem>
    {
        /// <summary>
        /// Initializes an SelectiveItem with a datamodel selective item
        /// </summary>
        /// <param name="selItem"></param>
        public virtual void InitWithSelectiveItem(ISelectiveItem selItem)
        {
            // A null item leaves the description unset.
            if (selItem != null)
            {
                IBaseProperty descrProp = selItem.GetDescriptionProperty();
                if (descrProp != null)
                {
                    this.Description = new TypePropertyValue<string>(descrProp, selItem.GetDescriptionMetaProperty());
                }
                else
                {
                    // With no description property, the plain description text is used as the
                    // value, with no property or meta property behind it.
                    this.Description = new TypePropertyValue<string>(null, null);
                    this.Description.Value = selItem.Description;
                }
            }
        }

        /// <summary>
        ///  contains multi language items
        /// </summary>
        internal virtual MetaDefsMultiLangText MultiLanguageItem { get; set; }

        /// <summary>
        /// The item's value; typed items hold one.
        /// </summary>
        public virtual object GetValue()
        {
            return null;
        }

        /// <summary>
        /// Value as string. if is index then index is the idx-value
        /// </summary>
        [DataMember]
        public TypePropertyValue<string> Description { get; set; }


        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public override bool Equals(object obj)
        {
            if (obj is SelectiveItem)
                return Equals((SelectiveItem)obj);
            return false;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="toCompare">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public bool Equals(SelectiveItem toCompare)
        {
            if (toCompare != null)
            {
                // Only the description takes part in equality; the typed value does not.
                if (this.Description != null)
                {
                    if (!Description.Equals(toCompare.Description))
                    {
                        return false;
                    }
                }
                else
                {
                    if (toCompare.Description != null)
                        return false;
                }

                return true;

            }
            return false;
        }

        #endregion
    }
}
