/*
 * Describes a user-defined property whose value type is kept as an integer system property, and
 * decides how the property behaves from it. The MinMax and MinNormMax value types fix the property
 * at two indices keyed by the MIN and MAX identifiers, turn off multiple languages and add the
 * matching classification. Only the MEA, PRI and VEC property types read the stored value type;
 * every other property type counts as Standard.
 */
using System;

using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class CustomMetaProperty : SystemMetaProperty
    {
        public override bool IsSystemProperty
        {
            get { return(false); }
        }
        public override bool IsSignature
        {
            get { return (false); }
        }
        public virtual int VALUE_TYPE
        {
            get
            {
                BaseProperty property;
                // Reads the raw stored number; 0 comes back when the system property is absent or
                // is not a Property<int>.
                if (TryGetSystemProperty(SystemStrings.VALUE_TYPE,
                    typeof(Property<int>), out property))
                {
                    return ((Property<int>)property).Value;
                }
                return 0;
            }
            set
            {
                BaseProperty property;
                // When the system property is missing, the assignment is silently dropped, so the
                // ValueType setter has no effect either.
                if (TryGetSystemProperty(SystemStrings.VALUE_TYPE,
                    typeof(Property<int>), out property))
                {
                    ((Property<int>)property).Value = value;
                }
            }
        }

        public virtual ValueTypes ValueType
        {
            get
            {
                switch (PropertyType)
                {
                    case PropertyTypes.STR:
                    case PropertyTypes.BOL:
                    case PropertyTypes.NUM:
                    case PropertyTypes.FNR:
                    case PropertyTypes.SND:
                    case PropertyTypes.TMP:
                    case PropertyTypes.RPR:
                    case PropertyTypes.STS:
                    case PropertyTypes.SCT:
                    case PropertyTypes.BVL:
                    case PropertyTypes.SEC:
                    case PropertyTypes.CAL:
                    case PropertyTypes.ACC:
                        return(ValueTypes.Standard);
                    case PropertyTypes.MEA:
                    case PropertyTypes.PRI:
                    case PropertyTypes.VEC:
                        // Stored numbers that name no ValueTypes member fall back to Standard
                        // instead of producing an undefined enum value.
                        if (Enum.IsDefined(typeof(ValueTypes), VALUE_TYPE))
                        {
                            return((ValueTypes)VALUE_TYPE);
                        }
                        return(ValueTypes.Standard);
                    default:
                        return(ValueTypes.Standard);
                }
            }
            set
            {
                VALUE_TYPE = ((int)value);
            }
        }

        internal virtual bool IsMinMaxProperty()
        {
            // Both ranged value types share the fixed two-index, single-language layout used by
            // IndexCount, MultiLanguage and IndexKeys.
            return ((ValueType == ValueTypes.MinMax) ||
                (ValueType == ValueTypes.MinNormMax));
        }


        public override int IndexCount
        {
            get
            {
                if (IsMinMaxProperty())
                {
                    return 2;
                }
                return (base.IndexCount);
            }
            set
            {
                // For ranged value types, writes are ignored, so the count stays at 2 whatever
                // value is assigned.
                if (!IsMinMaxProperty())
                {
                    base.IndexCount = value;
                }
            }
        }
        public override bool MultiLanguage
        {
            get
            {
                if (IsMinMaxProperty())
                {
                    return (false);
                }
                return (base.MultiLanguage);
            }
        }


        public override CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                // Adds to the list obtained from the base; a missing list is replaced by an empty
                // one so that the range classification can still be added.
                CYVIVEXClassList<MetaClass> classifications = base.ClassificationInterfaces;
                if (classifications == null)
                {
                    classifications = new CYVIVEXClassList<MetaClass>();
                }
                if (ValueType == ValueTypes.MinMax)
                {
                    classifications.Add(Classification.MinMaxValueClassification
                        .Instance(this.Environment));
                }
                else if (ValueType == ValueTypes.MinNormMax)
                {
                    classifications.Add(Classification.MinNormMaxValueClassification
                        .Instance(this.Environment));
                }
                return (classifications);
            }
        }

        public override string[] IndexKeys
        {
            get
            {
                if (IsMinMaxProperty())
                {
                    // These keys match the two indices that IndexCount reports for the same value
                    // types.
                    return (new string[] { _c.Identifier.MIN, _c.Identifier.MAX });
                }
                return (base.IndexKeys);
            }
        }

    }
}
