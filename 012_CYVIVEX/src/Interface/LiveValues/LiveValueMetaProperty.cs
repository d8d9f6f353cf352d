using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Interface.LiveValues
{
    /// <summary>
    /// Class for LiveValueAttributes. This class implements the In-memory class LIVEVALUE_METAPROPERTY
    /// </summary>
    public class LiveValueMetaProperty : SystemMetaProperty, IMetaProperty
    {
        /// <summary>
        /// Gets the System-MetaClass of SystemObject 'LiveValueAttribute'. 
        /// </summary>        
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.LIVEVALUE_METAPROPERTY);
            }

            return null;
        }

        /// <summary>
        /// Indiates if the metaproperty belongs to the standard set from system(false).
        /// </summary>
        public override bool IsSystemProperty
        {
            get
            {
                return false;
            }
        }

        public Reference REFERENCE
        {
            get { return MetaReference; }
            // Read-only in effect: the setter ignores assigned values.
            set { /*Do nothing*/ }
        }

        /// <summary>
        /// The MetaProperty can contain a reference. This metaReference is valid for all instances of the latest version of the containing MetaClass. 
        /// </summary>
        public override Reference MetaReference
        {
            get
            {
                BaseClass tmp;
                if (Environment.TryGetSystemObject(SystemObjects.REF_LIVEVALUE_DATAPOINT, out tmp) &&
                    tmp is Reference)
                {
                    return (Reference)tmp;
                }

                return null;
            }
            set { /*Do nothing*/ }
        }

        /// <summary>
        /// Get or set PropertyType of Datapoint represented.
        /// </summary>
        public virtual PropertyTypes DataPointType
        {
            get
            {
                int val;
                // Values outside the PropertyTypes enum are reported as Undefined.
                if (TryGetPropertyValue(SystemStrings.TYPE, out val) && Enum.IsDefined(typeof(PropertyTypes), val))
                {
                    return (PropertyTypes)val;
                }
                return PropertyTypes.Undefined;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.TYPE, (int)value);
            }
        }

        /// <summary>
        /// LiveValueAttributes always have Property type LIVE_VALUE_IF_REF_LIVEVALUE_DATAPOINT.
        /// </summary>
        public override PropertyTypes PropertyType
        {
            get
            {
                return PropertyTypes.MetaProxy;
            }

            internal set
            {
                /*Do nothing*/
            }
        }

        /// <summary>
        /// PropertyType of the represented Datapoint.
        /// </summary>
        PropertyTypes IMetaProperty.PropertyType
        {
            get
            {
                return DataPointType;
            }
        }

        /// <summary>
        /// Units are supported only for Double data points.
        /// </summary>
        protected override bool UnitItemSupported()
        {
            return DataPointType == PropertyTypes.Double;
        }

        /// <summary>
        /// Description of vsinformation scheme interfaces a instance implements.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            // Adds the live value classification to the base list on every read. Whether this adds
            // a duplicate depends on whether the base returns a new list each time.
            get
            {
                CYVIVEXClassList<MetaClass> interfaces = base.ClassificationInterfaces;

                interfaces.Add(LiveValueClassification.Instance(Environment));

                return interfaces;
            }
        }
    }
}
