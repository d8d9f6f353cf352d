/*
 * Turns service content DTOs into IContent objects by matching each item to a meta definition
 * supplied through Initialize, then building one typed property for each property value.
 * Deserialize looks up the definition by MetaClassID, asks the factory for the content, and hands
 * each PropertyValue to DeSerializePropertyValue. That method finds the meta property and
 * dispatches on its PropertyType to CreateAndInitProperty with the matching CLR type. The static
 * helpers convert value records between typed lists and DataContractSerializer byte arrays, using
 * the same property-type mapping. Initialize must run before Deserialize, which otherwise returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V252;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Service.DTO.V262;
using CyvivexContent = CYVIVEX.Service.CyvivexContent;

namespace CYVIVEX.Abstract.Content
{
    public class ContentDeSerializer : Deserializer<CyvivexContent, IContent>
    {
        /// <summary>
        /// Meta definitions searched by UID; null until Initialize is called, and that null check
        /// is exactly what Initialized reports.
        /// </summary>
        private List<IMetaDefinition> m_metaDefinitions;

        public virtual void Initialize(List<IMetaDefinition> metaDefinitions)
        {
            // The list is kept by reference, so definitions added to the same list later are found
            // by later lookups.
            m_metaDefinitions = metaDefinitions;
        }

        public override bool Initialized()
        {
            return m_metaDefinitions != null;
        }
        /// <summary>
        /// Linear search that returns the first definition whose UID equals metaID, or null when
        /// none matches or the list is unset; with duplicate UIDs the earlier entry wins.
        /// </summary>
        protected virtual IMetaDefinition GetMetaDefinition(Guid metaID)
        {
            if (m_metaDefinitions != null)
            {
                foreach (IMetaDefinition defenition in m_metaDefinitions)
                {
                    if (defenition.UID.Equals(metaID))
                    {
                        return defenition;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when not initialized, when item is null, or when the factory yields no
        /// content. It throws MetaDefMissingException when the item's MetaClassID is not among the
        /// known definitions.
        /// </summary>
        public override IContent Deserialize(CyvivexContent item)
        {
            IContent deSerializedContent = null;
            if (Initialized() && item != null)
            {
                IMetaDefinition metaDef = GetMetaDefinition(item.MetaClassID);
                if (metaDef != null)
                {
                    // Content is created from the DTO's UID and version and the resolved
                    // definition before any property is attached to it.
                    deSerializedContent = Factory.CreateContentInstance(item.UID, item.Version, metaDef);
                    if (deSerializedContent != null)
                    {
                        if (item.PropertyValues != null)
                        {
                            // Values whose meta property is unknown, or whose type has no mapping,
                            // come back null and are dropped without error.
                            foreach (PropertyValue propertyvalue in item.PropertyValues)
                            {
                                IProperty prop = DeSerializePropertyValue(propertyvalue, metaDef);
                                if (prop != null)
                                {
                                    deSerializedContent.AddPropertyValue(prop);
                                }
                            }
                        }

                        // DisplayStrings and IsDeleted are copied as given, including null display
                        // strings.
                        deSerializedContent.DisplayStrings = item.DisplayStrings;
                        deSerializedContent.IsDeleted = item.IsDeleted;

                        // Rights are copied only when the created content takes part in rights and
                        // the source DTO does too. UserRightsUtil.From turns an undefined code
                        // into null, e.g. GroupRight 20 gives Write but 15 gives no right.
                        var rid = deSerializedContent as IHasRightDefinition;
                        if (rid != null && item is IRightsRestrictable)
                        {
                            rid.Right = UserRightsUtil.From(((IRightsRestrictable)item).GroupRight);
                        }
                    }
                }
                else
                {
                    throw new MetaDefMissingException(string.Format("Meta definition with id {0} is missing, content cannot be deserialized.", item.MetaClassID.ToString()));
                }
            }
            return deSerializedContent;
        }

        /// <summary>
        /// Same first-match linear search as GetMetaDefinition, but over the definition's meta
        /// properties; a null definition or a null property list gives null.
        /// </summary>
        private IMetaProperty GetMetaPropertyFrometaDefinition(IMetaDefinition metaDefinition, Guid metaPropID)
        {
            if (metaDefinition != null && metaDefinition.MetaProperties != null)
            {
                foreach (IMetaProperty metaprop in metaDefinition.MetaProperties)
                {
                    if (metaprop.UID.Equals(metaPropID))
                    {
                        return metaprop;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a Property&lt;T&gt; from the factory and copies the DTO value into it. Returns
        /// null when the factory's result is not a Property&lt;T&gt;, e.g. when ObjectFactory
        /// rejects T for the meta property type.
        /// </summary>
        private Property<T> CreateAndInitProperty<T>(IMetaProperty metaProperty, PropertyValue value)
        {
            Property<T> property = Factory.CreatePropertyInstance<T>(metaProperty) as Property<T>;
            if (property != null)
            {
                // All assignments below sit between OpenInitMode and CloseInitMode; new
                // assignments belong inside that pair.
                property.OpenInitMode();

                // The value is assigned only when its runtime type fits T, and a null or
                // differently typed value leaves Value at its default. A boxed bool passes this
                // check for T = bool?.
                if (value.GetValue() is T)
                {
                    property.Value = (T)value.GetValue();
                }

                var indexValues = value.GetIndexValues();
                if (indexValues != null)
                {
                    // Index positions are preserved: with T = int? and index values [1, "x", 3],
                    // slots 0 and 2 are set and slot 1 is skipped.
                    for (int i = 0; i < indexValues.Length; i++)
                    {
                        if (indexValues[i] is T)
                        {
                            property.IndexValue((T)indexValues[i], i);
                        }
                    }
                }

                property.DisplayValue = property.GetDisplayValue(value.DisplayValue);
                property.ValidationTS = value.ValidationTS;
                // Records that are not TypePropertyValueRecord<T> are filtered out, and a null or
                // empty record array gives null.
                property.ValueRecords = DeserializePropertyValueRecords<T>(metaProperty, value.ValueRecords);
                property.ValueDefinition = ValueDefinitionUtil.From(value.ValueDefinition);

                // Only Guid property values carry a filter query; every other value type sets it
                // to null.
                var challenge = value as GuidPropertyValue;
                property.FilterQuery = challenge == null ? null : challenge.FilterQuery;

                property.CloseInitMode();
            }
            return property;
        }

        /// <summary>
        /// Serializes typed value records to DataContractSerializer bytes as a
        /// List&lt;PropertyValueRecord&gt;. Returns null for null input, and also when WriteObject
        /// throws, because the exception is caught and discarded.
        /// </summary>
        public static Byte[] GetPropertyValueRecordsBytes<T>(IMetaProperty mp, IList<ITypePropertyValueRecord<T>> valueRecords)
        {
            using (var stream = new MemoryStream())
            {
                if (valueRecords == null)
                {
                    return null;
                }

                // First rebuilds the records as DTO record instances whose class is chosen by
                // mp.PropertyType.
                var typepropertyvaluerecords = SerializePropertyValueRecords<T>(mp, valueRecords);

                var serializer = new DataContractSerializer(typeof(List<PropertyValueRecord>));
                try
                {
                    serializer.WriteObject(stream, typepropertyvaluerecords);
                    return stream.ToArray();
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Copies each typed record's timestamp, user, device and value into a fresh DTO record
        /// whose class is picked from mp.PropertyType; null or empty input gives null.
        /// </summary>
        private static List<PropertyValueRecord> SerializePropertyValueRecords<T>(IMetaProperty mp, IList<ITypePropertyValueRecord<T>> valueRecords)
        {
            if (valueRecords != null && valueRecords.Count > 0)
            {
                List<PropertyValueRecord> addableList = new List<PropertyValueRecord>();

                PropertyValueRecord item = null;
                // The property type does not change inside the loop, so every iteration creates
                // the same record class; for UNDEFINED or unmapped types item stays null and
                // nothing is added.
                foreach (var vr in valueRecords)
                {
                    switch (mp.PropertyType)
                    {
                        case PropertyTypes.YESNO:
                            item = new TypePropertyValueRecord<bool?>();
                            break;
                        case PropertyTypes.TEXT:
                            item = new TypePropertyValueRecord<string>();
                            break;
                        case PropertyTypes.INTEGER:
                            item = new TypePropertyValueRecord<int?>();
                            break;
                        case PropertyTypes.NUMERICAL:
                            item = new TypePropertyValueRecord<double?>();
                            break;
                        case PropertyTypes.DATE:
                            item = new TypePropertyValueRecord<DateTime?>();
                            break;
                        case PropertyTypes.CHALLENGE:
                            item = new GuidPropertyValueRecord();
                            break;
                        case PropertyTypes.GEODATA:
                            item = new GeoPropertyValueRecord();
                            break;
                        case PropertyTypes.ICON21:
                            item = new PngIconPropertyValueRecord();
                            break;
                        case PropertyTypes.GEOGRAPHY:
                            item = new GeographyPropertyValueRecord();
                            break;
                        case PropertyTypes.FILEREFERENCE:
                            item = new FileReferencePropertyValueRecord();
                            break;
                        case PropertyTypes.CHART:
                            item = new ChartPropertyValueRecord();
                            break;
                        case PropertyTypes.UNDEFINED:
                        default:
                            break;
                    }
                    // A record is kept only when the chosen instance is a
                    // TypePropertyValueRecord<T>. For example, a TEXT property with T = string
                    // keeps each record, while a T that differs from the property type's record
                    // type yields an empty list.
                    var tItem = item as CYVIVEX.Service.DTO.V260.TypePropertyValueRecord<T>;
                    if (tItem != null)
                    {
                        tItem.Timestamp = vr.Timestamp;
                        tItem.User = vr.User;
                        tItem.Device = vr.Device;
                        tItem.Value = vr.Value;
                        addableList.Add(tItem);

                    }
                }
                return addableList;
            }
            return null;
        }

        /// <summary>
        /// Reverses GetPropertyValueRecordsBytes: reads a List&lt;PropertyValueRecord&gt; from the
        /// bytes and keeps the records typed for T. A null metaProperty or null bytes gives null,
        /// and errors from ReadObject are not caught here.
        /// </summary>
        public static IList<ITypePropertyValueRecord<T>> GetPropertyValueRecordsFromBytes<T>(IMetaProperty metaProperty, byte[] bytes)
        {
            if (metaProperty != null && bytes != null)
            {
                using (System.IO.Stream stream = new MemoryStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                    // Write leaves the position at the end of the stream, so rewinding to 0 is
                    // required or ReadObject would find no data.
                    stream.Position = 0;
                    var deSerializer = new DataContractSerializer(typeof(List<PropertyValueRecord>));

                    // A payload that is not a List<PropertyValueRecord> gives null through the as
                    // cast, and the method then returns null.
                    var valueRecords = deSerializer.ReadObject(stream) as List<PropertyValueRecord>;

                    var values = valueRecords == null ? null : DeserializePropertyValueRecords<T>(metaProperty, valueRecords.ToArray());
                    return values;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the records whose runtime type is TypePropertyValueRecord&lt;T&gt;, in their
        /// original order; metaProperty is not consulted. Null or empty input gives null, while
        /// input with no matching records gives an empty list.
        /// </summary>
        public static IList<ITypePropertyValueRecord<T>> DeserializePropertyValueRecords<T>(IMetaProperty metaProperty, PropertyValueRecord[] valueRecords)
        {
            if (valueRecords == null || valueRecords.Length == 0)
            {
                return null;
            }

            IList < ITypePropertyValueRecord < T >> newValueRecords = new List<ITypePropertyValueRecord<T>>();

            foreach (var propvalrecord in valueRecords)
            {
                var tpvr = propvalrecord as TypePropertyValueRecord<T>;
                if (tpvr != null)
                {
                    newValueRecords.Add(tpvr);
                }
            }
            return newValueRecords;
        }

        /// <summary>
        /// Resolves the value's meta property in the given definition and creates a property of the
        /// CLR type that matches its PropertyType. Returns null when either argument is null, the
        /// meta property is not found, or the type has no mapping.
        /// </summary>
        public virtual IProperty DeSerializePropertyValue(PropertyValue value, IMetaDefinition metaDefinition)
        {
            if (value != null && metaDefinition != null)
            {
                IMetaProperty mp = GetMetaPropertyFrometaDefinition(metaDefinition, value.MetaPropertyID);

                if (mp != null)
                {
                    IProperty newProp = null;
                    switch (mp.PropertyType)
                    {
                        case PropertyTypes.YESNO:
                            newProp = CreateAndInitProperty<bool?>(mp, value);
                            break;
                        case PropertyTypes.TEXT:
                            newProp = CreateAndInitProperty<string>(mp, value);
                            break;
                        case PropertyTypes.INTEGER:
                            newProp = CreateAndInitProperty<int?>(mp, value);
                            break;
                        case PropertyTypes.NUMERICAL:
                            newProp = CreateAndInitProperty<double?>(mp, value);
                            break;
                        case PropertyTypes.DATE:
                            newProp = CreateAndInitProperty<DateTime?>(mp, value);
                            break;
                        case PropertyTypes.CHALLENGE:
                            newProp = CreateAndInitProperty<Guid?>(mp, value);
                            break;
                        case PropertyTypes.GEODATA:
                            newProp = CreateAndInitProperty<GeoData>(mp, value);
                            break;
                        case PropertyTypes.GEOGRAPHY:
                            newProp = CreateAndInitProperty<Geography>(mp, value);
                            break;

                        case PropertyTypes.FILEREFERENCE:
                            newProp = CreateAndInitProperty<FileReferenceData>(mp, value);
                            break;
                        // DEVICE, ICON21 and ICON32 all use PngIconData as their value type.
                        case PropertyTypes.DEVICE:
                        case PropertyTypes.ICON21:
                        case PropertyTypes.ICON32:
                            newProp = CreateAndInitProperty<PngIconData>(mp, value);
                            break;
                        case PropertyTypes.CHART:
                            newProp = CreateAndInitProperty<ChartData>(mp, value);
                            break;
                        default:
                            break;
                    }

                    // The property's right comes from the value's GroupRight, read through
                    // IRightsRestrictable and mapped by UserRightsUtil.From, so an undefined code
                    // yields a null right.
                    var rights = newProp as IHasRightDefinition;
                    if (rights != null && value != null)
                    {
                        rights.Right = UserRightsUtil.From(((IRightsRestrictable)value).GroupRight);
                    }

                    return newProp;
                }
            }
            return null;
        }
    }
}
