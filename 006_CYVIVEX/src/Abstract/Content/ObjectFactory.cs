/*
 * Default IDataFactory that creates the plain in-memory meta definitions, meta properties,
 * content, properties and selective lists used by the deserializers. Selective lists and their
 * items are chosen by PropertyTypes. The public CreatePropertyInstance first checks that the
 * requested CLR type fits the meta property type. It then builds the property through an
 * overridable protected hook and can seed it from the meta property's initial values.
 */
using System;
using System.Reflection;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    public class ObjectFactory : IDataFactory
    {
        public virtual IMetaDefinition CreateMetaDefinitionInstance(Guid uid)
        {
            // Only the UID is set here; meta properties, children and classifications are added by
            // the caller, as DefinitionDeSerializer does.
            return new MetaDefinition { UID = uid };
        }

        public virtual IMetaDefinition GetExistingMetaDefinitionInstance(Guid uid)
        {
            throw new NotImplementedException();
        }

        public virtual IMetaProperty CreateMetaPropertyInstance(Guid uid)
        {
            return new MetaProperty { UID = uid };
        }

        public virtual IContent CreateContentInstance(Guid uid, int version, IMetaDefinition definition)
        {
            return new Content(uid, version, definition);
        }

        /// <summary>
        /// Overridable construction hook called by the public CreatePropertyInstance only after its
        /// type check has passed.
        /// </summary>
        protected virtual Property<T> CreatePropertyInstance<T>(IMetaProperty mp)
        {
            return new Property<T>(mp);
        }

        /// <summary>
        /// Item value types are non-nullable (bool, int, DateTime and so on), and FILEREFERENCE and
        /// DEVICE items hold strings. GEOGRAPHY, ICON32, UNDEFINED and any other type give null.
        /// </summary>
        public virtual ISelectiveItem CreateSelectiveListItemInstance(PropertyTypes type)
        {
            ISelectiveItem item = null;
            switch (type)
            {
                case PropertyTypes.YESNO:
                    item = new SelectiveListItem<bool>();
                    break;
                case PropertyTypes.TEXT:
                    item = new SelectiveListItem<string>();
                    break;
                case PropertyTypes.INTEGER:
                    item = new SelectiveListItem<int>();
                    break;
                case PropertyTypes.NUMERICAL:
                    item = new SelectiveListItem<double>();
                    break;
                case PropertyTypes.DATE:
                    item = new SelectiveListItem<DateTime>();
                    break;
                case PropertyTypes.CHALLENGE:
                    item = new SelectiveListItem<Guid>();
                    break;
                case PropertyTypes.FILEREFERENCE:
                    item = new SelectiveListItem<string>();
                    break;
                case PropertyTypes.GEODATA:
                    item = new SelectiveListItem<GeoData>();
                    break;
                case PropertyTypes.DEVICE:
                    item = new SelectiveListItem<string>();
                    break;
                case PropertyTypes.ICON21:
                    item = new SelectiveListItem<PngIconData>();
                    break;
                case PropertyTypes.CHART:
                    item = new SelectiveListItem<Service.DTO.V262.ChartData>();
                    break;
                case PropertyTypes.UNDEFINED:
                default:
                    break;
            }
            return item;
        }

        /// <summary>
        /// Lists are typed like their items and record both UID and type. GEOGRAPHY, ICON32,
        /// FILEREFERENCE, UNDEFINED and any other type give null, so callers must handle a missing
        /// list.
        /// </summary>
        public virtual ISelectiveList CreateSelectiveListInstance(Guid uid, PropertyTypes type)
        {
            ISelectiveList ret = null;
            switch (type)
            {
                case PropertyTypes.YESNO:
                    ret = new SelectiveList<bool> { UID = uid, Type = type };
                    break;
                case PropertyTypes.TEXT:
                    ret = new SelectiveList<string> { UID = uid, Type = type };
                    break;
                case PropertyTypes.INTEGER:
                    ret = new SelectiveList<int> { UID = uid, Type = type };
                    break;
                case PropertyTypes.NUMERICAL:
                    ret = new SelectiveList<double> { UID = uid, Type = type };
                    break;
                case PropertyTypes.DATE:
                    ret = new SelectiveList<DateTime> { UID = uid, Type = type };
                    break;
                case PropertyTypes.CHALLENGE:
                    ret = new SelectiveList<Guid> { UID = uid, Type = type };
                    break;
                case PropertyTypes.GEODATA:
                    ret = new SelectiveList<GeoData> { UID = uid, Type = type };
                    break;
                case PropertyTypes.DEVICE:
                    ret = new SelectiveList<string> { UID = uid, Type = type };
                    break;
                case PropertyTypes.ICON21:
                    ret = new SelectiveList<PngIconData> { UID = uid, Type = type };
                    break;
                case PropertyTypes.CHART:
                    ret = new SelectiveList<CYVIVEX.Service.DTO.V262.ChartData> { UID = uid, Type = type };
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns a property only when T fits the meta property type, else null. With
        /// applyInitialValues set and InitialValues present, the property is also seeded with the
        /// initial value and index values.
        /// </summary>
        public virtual IProperty<T> CreatePropertyInstance<T>(IMetaProperty metaProperty, bool applyInitialValues = false)
        {
            bool isValidTypeCombination = false;
            // IsAssignableFrom also accepts the nullable form, so T = bool? passes the YESNO check
            // because Nullable<bool> is assignable from bool; T = object passes as well. Types not
            // listed in this chain, such as DEVICE or UNDEFINED, never pass.
            if (metaProperty.PropertyType == PropertyTypes.YESNO && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(bool).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.TEXT && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(string).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.INTEGER && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(int).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.NUMERICAL && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(double).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.DATE && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(DateTime).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.CHALLENGE && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(Guid).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.GEODATA && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(CYVIVEX.Service.GeoData).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.ICON21 && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(CYVIVEX.Service.PngIconData).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.GEOGRAPHY && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(CYVIVEX.Service.DTO.V252.Geography).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.ICON32 && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(CYVIVEX.Service.PngIconData).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.FILEREFERENCE && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(CYVIVEX.Service.FileReferenceData).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }
            else if (metaProperty.PropertyType == PropertyTypes.CHART && typeof(T).GetTypeInfo().IsAssignableFrom(typeof(CYVIVEX.Service.DTO.V262.ChartData).GetTypeInfo()))
            {
                isValidTypeCombination = true;
            }

            Property<T> newProp = null;

            if (isValidTypeCombination)
            {
                newProp = CreatePropertyInstance<T>(metaProperty);
                // Without applyInitialValues, or with no InitialValues, the property is returned
                // holding its defaults.
                if (applyInitialValues && metaProperty.InitialValues != null)
                {
                    T value;
                    T[] indexvalues;
                    // InitialValues must be the matching defaults class: GeoDefaultValues for
                    // GEODATA, GuidDefaultValues for CHALLENGE and TypeDefaultValues<T> otherwise.
                    // Any other object makes the explicit cast throw InvalidCastException.
                    if (metaProperty.PropertyType == PropertyTypes.GEODATA)
                    {
                        var IV = (GeoDefaultValues)metaProperty.InitialValues;
                        // Casting through object lets the stored Value and IndexValues be
                        // converted to T and T[]. This succeeds only when the runtime value is
                        // compatible with T and the stored array is a T[].
                        value = (T)(object)IV.Value;
                        indexvalues = (T[])(object)IV.IndexValues;
                    }
                    else if (metaProperty.PropertyType == PropertyTypes.CHALLENGE)
                    {
                        var IV = (GuidDefaultValues)metaProperty.InitialValues;
                        value = (T)(object)IV.Value;
                        indexvalues = (T[])(object)IV.IndexValues;
                    }
                    else
                    {
                        var IV = (TypeDefaultValues<T>)metaProperty.InitialValues;
                        value = IV.Value;
                        indexvalues = IV.IndexValues;
                    }

                    // Index values are written to the same positions they had in the initial
                    // values.
                    newProp.Value = value;
                    if (indexvalues != null)
                    {
                        for (int i = 0; i < indexvalues.Length; i++)
                        {
                            newProp.IndexValue(indexvalues[i], i);
                        }
                    }
                }
            }
            return newProp;
        }

    }
}
