/*
 * Converts content objects into versioned service DTOs for transmission. Both SerializeExt
 * overloads create a CyvivexContent through DataFactory for the requested service version and copy
 * its identity fields. They then turn each property into a PropertyValue through
 * CreatePropertyValue, which uses PropertyValueIsValidForOSType to decide whether the value is
 * sent. Value-range restrictions come from the CreateValidityBorder chain: the
 * content-and-meta-property overload finds the validation object, the three-argument overload
 * checks that it applies to the content, and the type-based overload builds the typed border.
 * Group rights are filled in after CreatePropertyValue returns, because that method clears them,
 * and AddAdditionalProperties later pads a DTO with empty values for meta-properties it lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.Service.Tool;


namespace CYVIVEX.Service
{
    /// <summary>
    /// Serializer to convert the CYVIVEX.Content.IContentClass, CYVIVEX.Content.ACM.IContentAbstract
    /// and CYVIVEX.Kernel.IMetaProperty instances into serializable service content.
    /// </summary>
    public class CYVIVEXContentSerializer
    {
        /// <summary>
        /// Converts the assembly object 'CYVIVEX.Content.IContentClass' into a serializable service content object.
        /// </summary>
        /// <param name="content">The content object that shoud be converted.</param>
        /// <param name="metaDefinition">The corresponding meta-definition of the content.</param>
        /// <param name="validityBorderItems">The value validiation connections that belong to the meta-definition.</param>
        /// <param name="hashIncludedPropertyNames">The property names that are included in the hash codes of the meta-definitions.</param>
        /// <param name="version">The target service version of the serialized content object.</param>
        /// <param name="osType">The special operating system the serialized object will transmitted to.</param>
        public static CyvivexContent SerializeExt(IContentClass content, MetaDefinition metaDefinition, MetaDefsValidityBorderItem[] validityBorderItems, MetaDefsMultiStrings[] hashIncludedPropertyNames, ServiceVersions version, OSTypes osType)
        {
            // The concrete DTO type depends on the version, and later steps test it for interfaces
            // such as IRightsRestrictable, so which members get filled varies with the version.
            CyvivexContent result = DataFactory.CreateCyvivexContentInstance(version);

            // Any exception in the conversion is passed on to the caller, so a partially filled
            // result (for example without PropertyValues after a null metaDefinition) is never
            // returned.
            try
            {
                result.UID = content.UID;
                result.IsDeleted = content.IsDeleted;

                #region Displaystrings

                // A failure while evaluating display strings is caught here, so one bad
                // customizing expression does not abort the whole conversion; instead the client
                // receives a single string carrying the exception message.
                try
                {
                    result.DisplayStrings = content.DisplayStrings;
                }
                catch (Exception ex)
                {
                    result.DisplayStrings = new string[] { "Error in Customizing. Evaluation of Displaystrings failed. Message: " + ex.Message };
                }

                #endregion

                #region Version-Number

                // The meta-definition's ID takes precedence over the content's own meta class UID;
                // with neither available, MetaClassID keeps the value the DTO was created with.
                if (metaDefinition != null)
                {
                    result.MetaClassID = metaDefinition.ID;
                }
                else
                {
                    if (content.MetaClass != null)
                    {
                        result.MetaClassID = content.MetaClass.UID;
                    }
                }

                // The version is a hash over the content, and the meta class ID chosen above
                // selects which property names go into it, so MetaClassID must be set before this
                // call.
                result.Version = CreateVersionNumber(content, result.MetaClassID, hashIncludedPropertyNames);

                #endregion

                #region InternalGroupRights

                // Only DTO types that implement IRightsRestrictable carry group rights; for other
                // types this block and the per-property rights lookup below are both skipped.
                if (result is CYVIVEX.Service.DTO.V240.IRightsRestrictable)
                {
                    System.Collections.Generic.IEnumerable<CYVIVEX.Service.DTO.V240.GroupRight> groupRights = content.CustomGroupRights(null);

                    // A null rights sequence stays null rather than being turned into an empty
                    // array.
                    if (groupRights != null)
                    {
                        ((CYVIVEX.Service.DTO.V240.IRightsRestrictable)result).InternalGroupRights = groupRights.ToArray();
                    }
                    else
                    {
                        ((CYVIVEX.Service.DTO.V240.IRightsRestrictable)result).InternalGroupRights = null;
                    }
                }

                #endregion

                #region PropertyValues

                List<PropertyValue> propertyValueList = new List<PropertyValue>();

                // Properties are emitted in the order of the meta-definition's MetaProperties; a
                // meta-property the content has no property for is skipped rather than sent empty.
                foreach (MetaProperty metaProp in metaDefinition.MetaProperties)
                {
                    CYVIVEX.Kernel.IBaseProperty prop;
                    if (content.TryGetBaseProperty(metaProp.Name, out prop))
                    {
                        // Byte-stream and signature values are left out for service versions below
                        // V211. The check reads the property's own meta-property, so a property
                        // without one is not filtered here.
                        if (prop.MetaProperty != null && (prop.MetaProperty.PropertyType == CYVIVEX.Kernel.PropertyTypes.ByteStream || prop.MetaProperty.PropertyType == CYVIVEX.Kernel.PropertyTypes.Signature) && version < ServiceVersions.V211)
                        {
                            continue;
                        }

                        // Returns null for types it cannot map, and such properties are dropped
                        // below.
                        PropertyValue propValue = CreatePropertyValue(prop, prop.MetaProperty, osType);

                        if (propValue != null)
                        {
                            IContentClass validationObject = null;

                            if (validityBorderItems != null)
                            {
                                // The probe combines the content's meta class UID with the
                                // property name, so content.MetaClass must be non-null whenever
                                // validityBorderItems is given.
                                MetaDefsValidityBorderItem compareItem = new MetaDefsValidityBorderItem(content.MetaClass.UID, metaProp.Name, Guid.Empty);
                                // The loop does not stop at the first match, so when several items
                                // match, each one's object is loaded and the last one wins.
                                foreach (MetaDefsValidityBorderItem item in validityBorderItems)
                                {
                                    if (item.Equals(compareItem))
                                    {
                                        validationObject = content.LoadContentObject(item.ValidityBorderUID);
                                    }
                                }
                            }
                            
                            // A border is attached only when a validation object was found through
                            // validityBorderItems. The three-argument CreateValidityBorder then
                            // still checks that the object is a validation and is enabled for this
                            // content.
                            if (validationObject != null)
                            { 
                                propValue.ValueValidityBorder = CreateValidityBorder(content, prop.MetaProperty, validationObject);
                            }

                            if (result is CYVIVEX.Service.DTO.V240.IRightsRestrictable)
                            {
                                // Per-property rights are looked up by meta-property name; a null
                                // result leaves in place the null that CreatePropertyValue set.
                                System.Collections.Generic.IEnumerable<CYVIVEX.Service.DTO.V240.GroupRight> groupRights = content.CustomPropertyGroupRights(metaProp.Name, null);
                                if (groupRights != null)
                                {
                                    propValue.InternalGroupRights = groupRights.ToArray();
                                }
                            }

                            // Value records are copied as the property holds them, just before the
                            // value joins the result list.
                            propValue.ValueRecords = prop.ValueRecords;

                            propertyValueList.Add(propValue);
                        }
                    }
                }

                // On this path the array is empty when no property qualified, never null.
                result.PropertyValues = propertyValueList.ToArray();

                #endregion
            }
            catch (System.Exception)
            {
                throw;
            }

            return result;
        }

        private void AddChangeLogRecords(PropertyValue propertyValue, CYVIVEX.Kernel.IBaseProperty property, ServiceVersions version)
        {
            if (propertyValue != null && property != null)
            {
                if (version >= ServiceVersions.V260)
                {
                }
            }
        }

        /// <summary>
        /// Picks the property-name list whose ID equals metaId and hands it to the content's hash
        /// method. With no lists, or no matching ID, null is passed. Because the loop does not
        /// break, a later entry with the same ID overrides an earlier one: entries A:{"X"} then
        /// A:{"Y"} give {"Y"}.
        /// </summary>
        private static int CreateVersionNumber(IContentClass content, Guid metaId, MetaDefsMultiStrings[] hashIncludedPropertyNames)
        {
            string[] propertyNames = null;

            if (hashIncludedPropertyNames != null)
            {
                foreach (MetaDefsMultiStrings multiString in hashIncludedPropertyNames)
                {
                    if (multiString.ID.Equals(metaId))
                    {
                        propertyNames = multiString.m_text;
                    }
                }
            }
            return content.GetHashCode(propertyNames);
        }

        /// <summary>
        /// Converts the assembly object 'CYVIVEX.Content.ACM.IContentAbstract' into a serializable service content object.
        /// </summary>
        /// <param name="abstractContent">The content object that shoud be converted.</param>
        /// <param name="version">The target service version of the serialized content object.</param>
        /// <param name="osType">The special operating system the serialized object will transmitted to.</param>
        public static CyvivexContent SerializeExt(IContentAbstract abstractContent, ServiceVersions version, OSTypes osType)
        {
            // Unlike the IContentClass overload, which throws on a null input, a null input
            // yields null.
            if (abstractContent == null)
            {
                return null;
            }

            // Here the version only chooses the DTO type; the property loop below applies no
            // version filter.
            CyvivexContent result = DataFactory.CreateCyvivexContentInstance(version);
     
            try
            {
                result.UID = abstractContent.UID;
                // The version number is taken from the abstract as stored, not recomputed with
                // CreateVersionNumber.
                result.Version = abstractContent.Version;
                result.IsDeleted = abstractContent.IsDeleted;

                result.DisplayStrings = abstractContent.DisplayStrings;

                // Without a meta class ID on the abstract, MetaClassID keeps the value the DTO was
                // created with.
                if (abstractContent.MetaClassID.HasValue)
                {
                    result.MetaClassID = abstractContent.MetaClassID.Value;
                }

                #region InternalGroupRights

                List<PropertyValue> propertyValueList = new List<PropertyValue>();

                List<CYVIVEX.Kernel.IBaseProperty> baseProperties = abstractContent.Properties;

                // Content-level rights come from the abstract itself, and only when both the DTO
                // type and the abstract support rights. The array is assigned exactly as the
                // abstract returns it.
                if (result is CYVIVEX.Service.DTO.V240.IRightsRestrictable && abstractContent is IAbstractRightsAdjustable)
                {
                    ((CYVIVEX.Service.DTO.V240.IRightsRestrictable)result).InternalGroupRights = ((IAbstractRightsAdjustable)abstractContent).GroupRights;
                }

                #endregion

                // Walks the abstract's own property list, so the output order follows that list. A
                // property whose name has no meta-property on the abstract is skipped.
                foreach (CYVIVEX.Kernel.IBaseProperty baseProperty in baseProperties)
                {
                    CYVIVEX.Kernel.IMetaProperty metaProperty = abstractContent.GetMetaProperty(baseProperty.Name);
                    if (metaProperty != null)
                    {
                        PropertyValue propValue = CreatePropertyValue(baseProperty, metaProperty, osType);

                        if (propValue != null)
                        {
                            // Validity borders need the originating content object; an abstract
                            // without one, or whose origin is not an IContentClass, sends no
                            // border.
                            if (abstractContent.OriginContent != null && abstractContent.OriginContent is CYVIVEX.Content.IContentClass)
                            {
                                propValue.ValueValidityBorder = CreateValidityBorder((CYVIVEX.Content.IContentClass)abstractContent.OriginContent, metaProperty);
                            }

                            #region InternalGroupRights

                            // Per-property rights are set whenever the abstract supports them,
                            // regardless of the DTO type. The value from GetPropertyRights
                            // replaces the null that CreatePropertyValue set.
                            if (abstractContent is IAbstractRightsAdjustable)
                            {
                                propValue.InternalGroupRights = ((IAbstractRightsAdjustable)abstractContent).GetPropertyRights(metaProperty.Name);
                            }

                            #endregion

                            // The lock flag is copied only on this path; the IContentClass
                            // overload does not set Locked.
                            propValue.Locked = baseProperty.Locked;

                            propertyValueList.Add(propValue);
                        }
                    }
                }

                result.PropertyValues = propertyValueList.ToArray();
            }
            catch (System.Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Converts the assembly object 'CYVIVEX.Kernel.IBaseProperty' into a serializable service content object.
        /// </summary>
        /// <param name="property">The property that should be converted.</param>
        /// <param name="metaProperty">The related meta-property of the property.</param>
        /// <param name="osType">The special operating system the serialized object will transmitted to.</param>
        public static PropertyValue CreatePropertyValue(CYVIVEX.Kernel.IBaseProperty property, CYVIVEX.Kernel.IMetaProperty metaProperty, OSTypes osType)
        {
            // Builds a typed DTO for the meta-property's type, so metaProperty must not be null:
            // its PropertyType is read in the switch. When the type is not allowed for osType,
            // null is passed in place of the property, so the DTO is built from the meta-property
            // alone. A null property coming from AddAdditionalProperties takes the same route.
            PropertyValue result = null;

            bool validForOSType = PropertyValueIsValidForOSType(metaProperty, osType);

            // Undefined, and any type without a case here, leaves result null, and callers drop
            // such properties.
            switch (metaProperty.PropertyType)
            {
                case CYVIVEX.Kernel.PropertyTypes.Undefined:
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Bool:
                    result = new TypePropertyValue<bool?>(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.String:
                    result = new TypePropertyValue<string>(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Int:
                    result = new TypePropertyValue<int?>(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Double:
                    result = new TypePropertyValue<double?>(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.DateTime:
                    result = new TypePropertyValue<System.DateTime?>(validForOSType ? property : null, metaProperty);
                    break;


                case CYVIVEX.Kernel.PropertyTypes.Guid:
                    result = new GuidPropertyValue(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.FileReference:
                    result = new FileReferencePropertyValue(validForOSType ? property : null, metaProperty);
                    break;

                // XML content travels as a plain string value.
                case CYVIVEX.Kernel.PropertyTypes.XML:
                    result = new TypePropertyValue<string>(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.GeoData:
                    result = new GeoPropertyValue(validForOSType ? property : null, metaProperty);
                    break;

                // Byte streams and signatures share one DTO type.
                case CYVIVEX.Kernel.PropertyTypes.ByteStream:
                case CYVIVEX.Kernel.PropertyTypes.Signature:
                    result = new PngIconPropertyValue(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Geography:
                    result = new GeographyPropertyValue(validForOSType ? property : null, metaProperty);
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Chart:
                    result = new TypePropertyValue<CYVIVEX.Service.DTO.V262.ChartData>(validForOSType ? property : null, metaProperty);
                    break;
            }

            if (result != null)
            {
                // The meta-property is kept as a tag; AddAdditionalProperties later reads its Name
                // to avoid adding a duplicate value.
                result.MetaPropertyTag = metaProperty;
                result.InternalGroupRights = null; // Must be treated separately
            }

            return result;
        }

        /// <summary>
        /// Checks if the meta-property is valid for the special operating system type.
        /// </summary>
        /// <param name="metaProperty">The meta-property to check.</param>
        /// <param name="osType">The special operating system the serialized object will transmitted to.</param>
        public static bool PropertyValueIsValidForOSType(CYVIVEX.Kernel.IMetaProperty metaProperty, OSTypes osType)
        {
            // A null meta-property or an unknown OS type allows everything, and
            // AddAdditionalProperties relies on this by passing OSTypes.Unknown. Any type not
            // listed in the switch also falls through to true.
            if (metaProperty != null && osType != OSTypes.Unknown)
            {
                switch (metaProperty.PropertyType)
                {
                    case CYVIVEX.Kernel.PropertyTypes.Undefined:
                    case CYVIVEX.Kernel.PropertyTypes.Code:
                    case CYVIVEX.Kernel.PropertyTypes.EncryptedText:
                        // These types are refused for every known OS type.
                        return false;

                    case CYVIVEX.Kernel.PropertyTypes.Bool:
                    case CYVIVEX.Kernel.PropertyTypes.String:
                    case CYVIVEX.Kernel.PropertyTypes.Int:
                    case CYVIVEX.Kernel.PropertyTypes.Double:
                    case CYVIVEX.Kernel.PropertyTypes.DateTime:
                    case CYVIVEX.Kernel.PropertyTypes.Guid:
                    case CYVIVEX.Kernel.PropertyTypes.GeoData:
                    case CYVIVEX.Kernel.PropertyTypes.XML:
                        return true;

                    case CYVIVEX.Kernel.PropertyTypes.ByteStream:
                        // Byte streams are judged by meta-property name. ANNOTATIONS and HOTSPOTS
                        // go only to Win10, CUSTOMICON goes to any known OS except Android, and
                        // every other name is allowed, as is an empty name. For example,
                        // CUSTOMICON gives true with Win10 and false with Android.
                        if (!string.IsNullOrEmpty(metaProperty.Name))
                        {
                            switch (metaProperty.Name)
                            {
                                case "ANNOTATIONS": 
                                case "HOTSPOTS": 
                                    return (osType == OSTypes.Win10);

                                case "CUSTOMICON":
                                    return (osType != OSTypes.Android);

                                default:
                                    return true;
                            }
                        }

                        return true;

                    case CYVIVEX.Kernel.PropertyTypes.FileReference:
                    case CYVIVEX.Kernel.PropertyTypes.Geography:
                    case CYVIVEX.Kernel.PropertyTypes.Signature:
                    case CYVIVEX.Kernel.PropertyTypes.Chart:
                        // These types reach only Win10 clients; for any other known OS the value
                        // is withheld.
                        return (osType == OSTypes.Win10);
                }
            }

            return true;
        }

        /// <summary>
        /// Converts the assembly object 'CYVIVEX.Kernel.IMetaProperty' into a serializable service content object.
        /// </summary>
        /// <param name="type">The property type of the property.</param>
        /// <param name="propertyValueValidation">The amount of values or content-object the value is limited to.</param>
        public static CYVIVEX.Service.DTO.V212.ValueValidityBorder CreateValidityBorder(CYVIVEX.Kernel.PropertyTypes type, CYVIVEX.Kernel.IPropertyValueValidation propertyValueValidation)
        {
            // Same as passing no content object, so the border is built without per-content
            // overrides.
            return CreateValidityBorder(type, propertyValueValidation, null);
        }

        /// <summary>
        /// Converts the assembly object 'CYVIVEX.Kernel.IMetaProperty' into a serializable service content object.
        /// </summary>
        /// <param name="type">The metaproperties property type.</param>
        /// <param name="propertyValueValidation">The amount of values or content-object the value is limited to.</param>
        /// <param name="contentObject">Overrides value ranges..</param>
        public static CYVIVEX.Service.DTO.V212.ValueValidityBorder CreateValidityBorder(CYVIVEX.Kernel.PropertyTypes type, CYVIVEX.Kernel.IPropertyValueValidation propertyValueValidation, CYVIVEX.Content.IContentClass contentObject)
        {
            // Only these six types get a border, and only when the validation implements the
            // generic interface for the matching CLR type. For example, a String property whose
            // validation is typed for int gives null. Value types are exposed as nullable DTO
            // types, so IPropertyValueValidation<bool> becomes ValueValidityBorder<bool?>, while
            // string stays string.
            switch (type)
            {
                case CYVIVEX.Kernel.PropertyTypes.Bool:
                    if (propertyValueValidation is CYVIVEX.Kernel.IPropertyValueValidation<bool>)
                    {
                        return new CYVIVEX.Service.DTO.V212.ValueValidityBorder<bool?>((CYVIVEX.Kernel.IPropertyValueValidation<bool>)propertyValueValidation, contentObject);
                    }
                    break;

                case CYVIVEX.Kernel.PropertyTypes.String:
                    if (propertyValueValidation is CYVIVEX.Kernel.IPropertyValueValidation<string>)
                    {
                        return new CYVIVEX.Service.DTO.V212.ValueValidityBorder<string>((CYVIVEX.Kernel.IPropertyValueValidation<string>)propertyValueValidation, contentObject);
                    }
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Int:
                    if (propertyValueValidation is CYVIVEX.Kernel.IPropertyValueValidation<int>)
                    {
                        return new CYVIVEX.Service.DTO.V212.ValueValidityBorder<int?>((CYVIVEX.Kernel.IPropertyValueValidation<int>)propertyValueValidation, contentObject);
                    }
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Double:
                    if (propertyValueValidation is CYVIVEX.Kernel.IPropertyValueValidation<double>)
                    {
                        return new CYVIVEX.Service.DTO.V212.ValueValidityBorder<double?>((CYVIVEX.Kernel.IPropertyValueValidation<double>)propertyValueValidation, contentObject);
                    }                         
                    break;

                case CYVIVEX.Kernel.PropertyTypes.DateTime:
                    if (propertyValueValidation is CYVIVEX.Kernel.IPropertyValueValidation<System.DateTime>)
                    {
                        return new CYVIVEX.Service.DTO.V212.ValueValidityBorder<System.DateTime?>((CYVIVEX.Kernel.IPropertyValueValidation<System.DateTime>)propertyValueValidation, contentObject);
                    }
                    break;

                case CYVIVEX.Kernel.PropertyTypes.Guid:
                    if (propertyValueValidation is CYVIVEX.Kernel.IPropertyValueValidation<System.Guid>)
                    {
                        return new CYVIVEX.Service.DTO.V212.ValueValidityBorder<System.Guid?>((CYVIVEX.Kernel.IPropertyValueValidation<System.Guid>)propertyValueValidation, contentObject);
                    }
                    break;
            }

            // Any other property type, or a mismatched or null validation, ends here with no
            // border.
            return null;
        }

        /// <summary>
        /// Creates a new instance of the service-object 'ValueValidityBorder'.
        /// </summary>
        /// <param name="abstractContent">The content abstract to evaluate the parameters from.</param>
        /// <param name="metaProperty">The corresponding meta-property of the property.</param>
        protected static CYVIVEX.Service.DTO.V212.ValueValidityBorder CreateValidityBorder(IContentAbstract abstractContent, CYVIVEX.Kernel.IMetaProperty metaProperty)
        {
            // Resolves the abstract's origin content and delegates to it. Null inputs, or an
            // origin that is not an IContentClass, give null.
            if (metaProperty != null && abstractContent != null)
            {
                if (abstractContent.OriginContent != null && abstractContent.OriginContent is IContentClass)
                {
                    return CreateValidityBorder((IContentClass)abstractContent.OriginContent, metaProperty);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new instance of the service-object 'ValueValidityBorder'.
        /// </summary>
        /// <param name="content">The content to evaluate the parameters from.</param>
        /// <param name="metaProperty">The corresponding meta-property of the property.</param>
        protected static CYVIVEX.Service.DTO.V212.ValueValidityBorder CreateValidityBorder(CYVIVEX.Content.IContentClass content, CYVIVEX.Kernel.IMetaProperty metaProperty)
        {
            if (metaProperty != null && content != null)
            {
                CYVIVEX.Content.IContentClass validityObject = null;

                // System meta-properties look up their validation object by the content's meta
                // class. Other meta-properties, and content without a meta class, use the object
                // attached to the meta-property itself.
                if (metaProperty is CYVIVEX.Kernel.ISystemMetaProperty && content.MetaClass != null)
                {
                    validityObject = ((CYVIVEX.Kernel.ISystemMetaProperty)metaProperty).PoolPropertyValueValidationObject(content.MetaClass);
                }
                else
                {
                    validityObject = metaProperty.PropertyValueValidationObject;
                }

                // The three-argument overload does the remaining checks, so a null validityObject
                // yields null there.
                return CreateValidityBorder(content, metaProperty, validityObject);
            }

            return null;
        }

        /// <summary>
        /// Creates a new instance of the service-object 'ValueValidityBorder'.
        /// </summary>
        /// <param name="content">The content to evaluate the parameters from.</param>
        /// <param name="metaProperty">The corresponding meta-property of the property.</param>
        /// <param name="propertyValidation">The content object that provides the restrictions for the property.</param>
        protected static CYVIVEX.Service.DTO.V212.ValueValidityBorder CreateValidityBorder(CYVIVEX.Content.IContentClass content, CYVIVEX.Kernel.IMetaProperty metaProperty, CYVIVEX.Content.IContentClass propertyValidation)
        {
            if (metaProperty != null && content != null)
            {
                // The object must implement IPropertyValueValidation and be enabled for this
                // content; otherwise no border is sent, even though an object was found.
                if (propertyValidation != null && propertyValidation is CYVIVEX.Kernel.IPropertyValueValidation)
                {
                    if (((CYVIVEX.Kernel.IPropertyValueValidation)propertyValidation).EnabledForContentObject(content))
                    {
                        // The content is passed on so the border can apply per-content overrides.
                        return CreateValidityBorder(metaProperty.PropertyType, (CYVIVEX.Kernel.IPropertyValueValidation)propertyValidation, content);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds empty values for the properties the content lacks; the content's service version
        /// was chosen when it was created, so the version adds nothing here.
        /// </summary>
        public static void AddAdditionalProperties(CyvivexContent content, List<CYVIVEX.Kernel.IMetaProperty> properties, ServiceVersions version)
        {
            AddAdditionalProperties(content, properties);
        }

        /// <summary>
        /// Adds additional empty property values for each missing meta-property of the list.
        /// </summary>
        /// <param name="content">The content that should be extended.</param>
        /// <param name="properties">The list of meta-properties that should be added to the content.</param>
        public static void AddAdditionalProperties(CyvivexContent content, List<CYVIVEX.Kernel.IMetaProperty> properties)
        {
            // Nothing happens when either argument is null. Existing values keep their position
            // and come first, and new empty values are appended in the order of properties.
            if (content != null && properties != null)
            {
                List<Guid> ignoreList = new List<Guid>();
                List<PropertyValue> allPropertyValues = new List<PropertyValue>();
                List<string> ignoreNameList = new List<string>();

                // A meta-property counts as present when its UID equals an existing value's
                // MetaPropertyID, or its name equals the Name of an existing value's tag.
                if (content.PropertyValues != null)
                {
                    foreach (PropertyValue property in content.PropertyValues)
                    {
                        ignoreList.Add(property.MetaPropertyID);
                        allPropertyValues.Add(property);
                        if (property.MetaPropertyTag != null && !string.IsNullOrEmpty(property.MetaPropertyTag.Name))
                        {
                            ignoreNameList.Add(property.MetaPropertyTag.Name);
                        }
                    }
                }

                foreach (CYVIVEX.Kernel.IMetaProperty metaProperty in properties)
                {
                    if (!ignoreList.Contains(metaProperty.UID) && !ignoreNameList.Contains(metaProperty.Name))
                    {
                        // Recording the new UID keeps a repeated meta-property later in the list
                        // from being added twice.
                        ignoreList.Add(metaProperty.UID);
                        // A null property with OSTypes.Unknown yields a value built from the
                        // meta-property alone. Types that CreatePropertyValue cannot map, such as
                        // Undefined, return null and are skipped.
                        PropertyValue property = CreatePropertyValue(null, metaProperty, OSTypes.Unknown);

                        if (property != null)
                        {
                            allPropertyValues.Add(property);
                        }
                    }
                }

                // The array is always replaced, even when nothing was added.
                content.PropertyValues = allPropertyValues.ToArray();
            }
        }
    }

}
