/*
 * Turns client content objects into service transfer objects. It can write a single content item
 * as indented JSON, turn lists of service content into CyvivexContent arrays, and turn relation
 * lists into tree-item relation arrays. Every content path sends its property list through
 * SerializeServiceContentProperties. That method keeps only properties with uncommitted changes
 * when deltaSync is true, and hands each one to SerializeServiceContentProperty. That method picks
 * a transfer type from the meta property's PropertyType, copies the value and index values, and
 * then sets the display string, meta id and validation data. The class is static and holds no
 * state, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Service.DTO.V252;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataService
{
    /// <summary>
    /// Custom serializer to match com service object model
    /// </summary>
    public static class ContentSerializer
    {
        #region public

        /// <summary>
        /// Contents to json.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>String.</returns>
        public static string ContentToJson(IContent content)
        {
            // Stays null when content is null, so the caller gets null instead of a JSON string.
            string result = null;
            if (content != null)
            {
                CyvivexContent serializedContent = new CyvivexContent();
                serializedContent.MetaClassID = content.MetaUID;
                serializedContent.UID = content.UID;
                serializedContent.DisplayStrings = content.DisplayStrings;
                serializedContent.Version = content.Version;
                // Passing true as deltaSync means only properties with uncommitted changes reach
                // the JSON; unchanged properties are left out of PropertyValues.
                serializedContent.PropertyValues = ContentSerializer.SerializeServiceContentPropertyValues(content, true);

                JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
                // With TypeNameHandling.None no type names are written into the JSON.
                serializerSettings.TypeNameHandling = TypeNameHandling.None;
                serializerSettings.TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                // Members whose value is null are dropped from the output, for example
                // DisplayStrings when the content has none.
                serializerSettings.NullValueHandling = NullValueHandling.Ignore;
                serializerSettings.Formatting = Formatting.Indented;

                result = JsonConvert.SerializeObject(serializedContent, serializerSettings);
            }
            return result;
        }

        /// <summary>
        /// Serializes the service content from the contentLevelDelta
        /// </summary>
        /// <param name="contentLevelDelta">The content level delata.</param>
        /// <returns>CyvivexContent[].</returns>
        public static CyvivexContent[] SerializeServiceContent(IServiceContentLevelDelta contentLevelDelta)
        {
            // A null delta becomes a null list, which the private overload turns into an empty
            // array rather than null.
            return ContentSerializer.SerializeServiceContent(contentLevelDelta == null ? null : contentLevelDelta.Contents);
        }

        /// <summary>
        /// Serializes the service content property values.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="deltaSync">if set to <c>true</c> [delta sync].</param>
        /// <returns>PropertyValue[].</returns>
        public static PropertyValue[] SerializeServiceContentPropertyValues(IContent content, bool deltaSync)
        {
            // A null content gives a null property list, which SerializeServiceContentProperties
            // turns into an empty array.
            return ContentSerializer.SerializeServiceContentProperties(content == null ? null : content.PropertyValues(), deltaSync);
        }

        /// <summary>
        /// Serializes the service relations.
        /// </summary>
        /// <param name="contentLevelDelta">The content level delta.</param>
        /// <returns>TreeItemRelationBase[].</returns>
        public static TreeItemRelationBase[] SerializeServiceRelations(IServiceContentLevelDelta contentLevelDelta)
        {
            // Unlike the content path, a null delta or an empty relation list makes this return
            // null rather than an empty array.
            return ContentSerializer.SerializeServiceRelations(contentLevelDelta == null ? null : contentLevelDelta.Relations);
        }

        /// <summary>
        /// Serializes the service relations.
        /// </summary>
        /// <param name="knownServiceRelations">The known service relations.</param>
        /// <returns>TreeItemRelationBase[].</returns>
        private static TreeItemRelationBase[] SerializeServiceRelations(IList<IServiceRelation> knownServiceRelations)
        {
            // Both null and empty input return null, so callers must handle null here.
            if (knownServiceRelations == null || knownServiceRelations.Count == 0)
            {
                return null;
            }
            else
            {
                List<TreeItemRelationBase> sendList = new List<TreeItemRelationBase>();
                foreach (IServiceRelation known in (knownServiceRelations))
                {
                    TreeItemRelationBase send;
                    // Root and Infrastructure relations are built from the child alone; any other
                    // type keeps both parent and child. IsDeleted is copied in every branch, so
                    // deleted relations are sent too.
                    if (known.Type == Library.Interfaces.ServiceRelationType.Root)
                    { send = new RootTreeItemRelation(known.Child) { IsDeleted = known.IsDeleted }; }
                    else if (known.Type == Library.Interfaces.ServiceRelationType.Infrastructure)
                    { send = new InfrastructureTreeItemRelation(known.Child) { IsDeleted = known.IsDeleted }; }
                    else
                    { send = new TreeItemRelation(known.Parent, known.Child) { IsDeleted = known.IsDeleted }; }

                    sendList.Add(send);
                }
                return sendList.ToArray();
            }
        }

        /// <summary>
        /// Serializes the service content from the contentLevelDelta
        /// </summary>
        /// <param name="knownServiceContent">Content of the known service.</param>
        /// <returns>CyvivexContent[].</returns>
        private static CyvivexContent[] SerializeServiceContent(IList<IServiceContent> knownServiceContent)
        {
            // The collection only gathers results and is turned into an array on return; a null
            // list gives an empty array.
            ObservableCollection<CyvivexContent> result = new ObservableCollection<CyvivexContent>();
            if (knownServiceContent != null)
            {
                foreach (IServiceContent serviceContentItem in knownServiceContent)
                {
                    CyvivexContent serializedContent = new CyvivexContent();
                    // Each item and its Content are dereferenced without a null check.
                    serializedContent.MetaClassID = serviceContentItem.Content.MetaUID;
                    serializedContent.UID = serviceContentItem.Content.UID;
                    serializedContent.Version = serviceContentItem.Content.Version;

                    // Only contents with HasPropertyRelatedHierarchy send properties, and only
                    // changed ones because deltaSync is true. The others get an empty array rather
                    // than null.
                    if (serviceContentItem.Content.HasPropertyRelatedHierarchy)
                    {
                        // ToArray here copies the already built array through LINQ.
                        serializedContent.PropertyValues = ContentSerializer.SerializeServiceContentProperties(serviceContentItem.Content.PropertyValues(), true).ToArray();
                    }
                    else
                    {
                        serializedContent.PropertyValues = new ObservableCollection<PropertyValue>().ToArray();
                    }

                    result.Add(serializedContent);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Serializes the given properties
        /// </summary>
        /// <param name="inputProperties">The input properties.</param>
        /// <param name="deltaSync">if set to <c>true</c> [delta sync].</param>
        /// <returns>PropertyValue[].</returns>
        private static PropertyValue[] SerializeServiceContentProperties(IList<IProperty> inputProperties, bool deltaSync)
        {
            // Example: three properties with one uncommitted change give a one-element array when
            // deltaSync is true and a three-element array when it is false.
            List<PropertyValue> result = new List<PropertyValue>();
            if (inputProperties != null)
            {
                foreach (IProperty property in inputProperties)
                {
                    // When deltaSync is false the || short-circuits, so HasUncommittedChanges is
                    // not called.
                    if (!deltaSync || property.HasUncommittedChanges())
                    {
                        // The single-property call can return null for an unhandled type or a
                        // missing meta property, and that null is added to the list as it is.
                        result.Add(ContentSerializer.SerializeServiceContentProperty(property));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Serializes the property.
        /// </summary>
        /// <param name="inputProperty">The input property.</param>
        /// <returns>PropertyValue.</returns>
        public static PropertyValue SerializeServiceContentProperty(IProperty inputProperty)
        {
            PropertyValue result = null;

            // A null property or one without a MetaProperty skips the switch, so the method
            // returns null.
            if (inputProperty != null && inputProperty.MetaProperty != null)
            {
                switch (inputProperty.MetaProperty.PropertyType)
                {
                    // These four types all map to PngIconPropertyValue with no value copied; only
                    // the common fields set after the switch are filled.
                    case PropertyTypes.PNGIcon:
                    case PropertyTypes.Reference:
                    case PropertyTypes.Link:
                    case PropertyTypes.FileLink:
                        {
                            result = new PngIconPropertyValue();
                            break;
                        }
                    case PropertyTypes.Boolean:
                        {
                            // The cast relies on a Boolean property implementing IProperty<bool?>;
                            // a mismatched object throws InvalidCastException.
                            result = new TypePropertyValue<Nullable<bool>>();
                            ((TypePropertyValue<Nullable<bool>>)result).Value = ((IProperty<Nullable<bool>>)inputProperty).Value;

                            ObservableCollection<Nullable<bool>> collection = new ObservableCollection<Nullable<bool>>();
                            // IndexCount decides how many index values are read. For example,
                            // IndexCount 3 reads IndexValue(0), (1) and (2) into a three-element
                            // array, and 0 gives an empty array.
                            for (int index = 0; index < ((IProperty<Nullable<bool>>)inputProperty).MetaProperty.IndexCount; index++)
                            {
                                collection.Add(((IProperty<Nullable<bool>>)inputProperty).IndexValue(index));
                            }
                            ((TypePropertyValue<Nullable<bool>>)result).IndexValues = collection.ToArray();
                            break;
                        }
                    case PropertyTypes.String:
                        {
                            // Same pattern as Boolean: the main value is copied, then IndexCount
                            // index values.
                            result = new TypePropertyValue<string>();
                            ((TypePropertyValue<string>)result).Value = ((IProperty<string>)inputProperty).Value;

                            ObservableCollection<string> collection = new ObservableCollection<string>();
                            for (int index = 0; index < ((IProperty<string>)inputProperty).MetaProperty.IndexCount; index++)
                            {
                                collection.Add(((IProperty<string>)inputProperty).IndexValue(index));
                            }
                            ((TypePropertyValue<string>)result).IndexValues = collection.ToArray();
                            break;
                        }
                    // Integer, Double and DateTime follow the Boolean pattern with their own
                    // nullable types and matching TypePropertyValue.
                    case PropertyTypes.Integer:
                        {
                            result = new TypePropertyValue<Nullable<int>>();
                            ((TypePropertyValue<Nullable<int>>)result).Value = ((IProperty<Nullable<int>>)inputProperty).Value;

                            ObservableCollection<Nullable<int>> collection = new ObservableCollection<Nullable<int>>();
                            for (int index = 0; index < ((IProperty<Nullable<int>>)inputProperty).MetaProperty.IndexCount; index++)
                            {
                                collection.Add(((IProperty<Nullable<int>>)inputProperty).IndexValue(index));
                            }
                            ((TypePropertyValue<Nullable<int>>)result).IndexValues = collection.ToArray();
                            break;
                        }
                    case PropertyTypes.Double:
                        {
                            result = new TypePropertyValue<Nullable<double>>();

                            ((TypePropertyValue<Nullable<double>>)result).Value = ((IProperty<Nullable<double>>)inputProperty).Value;

                            ObservableCollection<Nullable<double>> collection = new ObservableCollection<Nullable<double>>();
                            for (int index = 0; index < ((IProperty<Nullable<double>>)inputProperty).MetaProperty.IndexCount; index++)
                            {
                                collection.Add(((IProperty<Nullable<double>>)inputProperty).IndexValue(index));
                            }
                            ((TypePropertyValue<Nullable<double>>)result).IndexValues = collection.ToArray();
                            break;
                        }
                    case PropertyTypes.DateTime:
                        {
                            result = new TypePropertyValue<Nullable<DateTime>>();
                            ((TypePropertyValue<Nullable<DateTime>>)result).Value = ((IProperty<Nullable<DateTime>>)inputProperty).Value;

                            ObservableCollection<Nullable<DateTime>> collection = new ObservableCollection<Nullable<DateTime>>();
                            for (int index = 0; index < ((IProperty<Nullable<DateTime>>)inputProperty).MetaProperty.IndexCount; index++)
                            {
                                collection.Add(((IProperty<Nullable<DateTime>>)inputProperty).IndexValue(index));
                            }
                            ((TypePropertyValue<Nullable<DateTime>>)result).IndexValues = collection.ToArray();
                            break;
                        }

                    case PropertyTypes.Guid:
                        {
                            // Guid uses GuidPropertyValue instead of a TypePropertyValue, but
                            // copies the value and index values the same way.
                            result = new GuidPropertyValue();
                            ((GuidPropertyValue)result).Value = ((IProperty<Nullable<Guid>>)inputProperty).Value;

                            ObservableCollection<Nullable<Guid>> collection = new ObservableCollection<Nullable<Guid>>();
                            for (int index = 0; index < ((IProperty<Nullable<Guid>>)inputProperty).MetaProperty.IndexCount; index++)
                            {
                                collection.Add(((IProperty<Nullable<Guid>>)inputProperty).IndexValue(index));
                            }
                            ((GuidPropertyValue)result).IndexValues = collection.ToArray();
                            break;
                        }
                    case PropertyTypes.Geo:
                        {
                            // Geo has no index values; when the source value is null, Value is
                            // left unset.
                            result = new GeoPropertyValue();
                            // A new GeoData is filled field by field with Lat, Lon and Alt from
                            // the source value.
                            IProperty<GeoData> geoProperty = (IProperty<GeoData>)inputProperty;
                            if (geoProperty.Value != null)
                            {
                                ((GeoPropertyValue)result).Value = new GeoData();
                                ((GeoPropertyValue)result).Value.Lat = geoProperty.Value.Lat;
                                ((GeoPropertyValue)result).Value.Lon = geoProperty.Value.Lon;
                                ((GeoPropertyValue)result).Value.Alt = geoProperty.Value.Alt;
                            }
                            break;
                        }
                    case PropertyTypes.Geography:
                        {
                            // Geography also has no index values; a null source value leaves Value
                            // unset.
                            result = new GeographyPropertyValue();
                            IProperty<Geography> valueProperty = (IProperty<Geography>)inputProperty;
                            // A new Geography gets GeoType and Points from the source value;
                            // Points is assigned, not rebuilt item by item.
                            if (valueProperty.Value != null)
                            {
                                ((GeographyPropertyValue)result).Value = new Geography();
                                ((GeographyPropertyValue)result).Value.GeoType = valueProperty.Value.GeoType;
                                ((GeographyPropertyValue)result).Value.Points = valueProperty.Value.Points;
                            }
                            break;
                        }
                }
                // A PropertyType not listed in the switch leaves result null, so these shared
                // fields are set only for handled types.
                if (result != null)
                {
                    // DisplayValue comes from the property's own ToString, separate from the typed
                    // Value.
                    result.DisplayValue = inputProperty.ToString();
                    result.MetaPropertyID = inputProperty.MetaUID;
                    result.ValidationTS = inputProperty.ValidationTS;
                    result.ValidationLogin = inputProperty.ValidationLogin;
                }
            }

            // Null when the input or its MetaProperty is null, or when the type is not handled;
            // otherwise a filled transfer object.
            return result;
        }

        #endregion
    }
}
