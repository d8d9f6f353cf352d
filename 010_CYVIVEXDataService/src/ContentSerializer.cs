/*
 * Converts in-memory content items, their properties and tree relations into service transfer
 * objects, and turns a single content item into indented JSON. The public entry points accept a
 * content or a level delta and pass a null-safe list on to private overloads. Property conversion
 * runs through SerializeServiceContentProperties, which keeps only uncommitted properties when
 * deltaSync is true. Each kept property then goes to SerializeServiceContentProperty, which picks
 * a transfer type from the meta property's type. All methods are static and share no state.
 * Missing input yields null JSON, empty content and property arrays, and a null relation array.
 */
namespace CYVIVEX.DataService
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Newtonsoft.Json;
    using CYVIVEX.Abstract.Content;
    using CYVIVEX.Library.Interfaces;
    using CYVIVEX.Service;
    using CYVIVEX.Service.DTO.V211;
    using CYVIVEX.Service.DTO.V252;
    using CYVIVEX.Service.DTO.V262;

    public static class ContentSerializer
    {
        /// <summary>
        /// Returns null for a null content. Otherwise it copies the identifiers, display strings
        /// and version, and serializes only properties with uncommitted changes. A content with no
        /// pending edits therefore still produces JSON, with an empty PropertyValues array.
        /// </summary>
        public static string ContentToJson(IContent content)
        {
            string result = null;
            if (content != null)
            {
                var serviceContent = new CyvivexContent();
                serviceContent.MetaClassID = content.MetaUID;
                serviceContent.UID = content.UID;
                serviceContent.DisplayStrings = content.DisplayStrings;
                serviceContent.Version = content.Version;
                serviceContent.PropertyValues = SerializeServiceContentPropertyValues(content, true);
                // TypeNameHandling.None writes the PropertyValue subclasses without type metadata.
                // Null members are left out, and the output is indented.
                var temp = new JsonSerializerSettings()
                               {
                                   TypeNameHandling = TypeNameHandling.None,
                                   NullValueHandling = NullValueHandling.Ignore,
                                   Formatting = Formatting.Indented,
                               };
                result = JsonConvert.SerializeObject(serviceContent, temp);
            }

            return result;
        }
        /// <summary>
        /// A null delta reaches the private overload as a null list, which yields an empty array
        /// rather than null.
        /// </summary>
        public static CyvivexContent[] SerializeServiceContent(IServiceContentLevelDelta contentLevelDelta)
        {
            return SerializeServiceContent(contentLevelDelta != null ? contentLevelDelta.Contents : null);
        }
        /// <summary>
        /// With deltaSync set to true, only properties reporting uncommitted changes are kept; with
        /// false, every property is serialized. A null content gives an empty array.
        /// </summary>
        public static PropertyValue[] SerializeServiceContentPropertyValues(IContent content, bool deltaSync)
        {
            return SerializeServiceContentProperties(content != null ? content.PropertyValues() : null, deltaSync);
        }
        /// <summary>
        /// A null delta, or a delta with no relations, returns null rather than an empty array, so
        /// callers must handle null.
        /// </summary>
        public static TreeItemRelationBase[] SerializeServiceRelations(IServiceContentLevelDelta contentLevelDelta)
        {
            return SerializeServiceRelations(contentLevelDelta != null ? contentLevelDelta.Relations : null);
        }

        /// <summary>
        /// Builds one CyvivexContent per item, in input order, from each item's Content. Unlike
        /// ContentToJson, this path copies no display strings.
        /// </summary>
        private static CyvivexContent[] SerializeServiceContent(IList<IServiceContent> knownServiceContent)
        {
            var serializedServiceContent = new ObservableCollection<CyvivexContent>();
            if (knownServiceContent != null)
            {
                foreach (IServiceContent item in knownServiceContent)
                {
                    var serviceContent = new CyvivexContent();
                    serviceContent.MetaClassID = item.Content.MetaUID;
                    serviceContent.UID = item.Content.UID;
                    serviceContent.Version = item.Content.Version;
                    // Properties are included only when the content reports a property-related
                    // hierarchy, and then only the uncommitted ones. Otherwise an empty array is
                    // assigned, so PropertyValues is never null on this path.
                    if (item.Content.HasPropertyRelatedHierarchy)
                    {
                        serviceContent.PropertyValues = SerializeServiceContentProperties(item.Content.PropertyValues(), true).ToArray();
                    }
                    else
                    {
                        serviceContent.PropertyValues = new ObservableCollection<PropertyValue>().ToArray();
                    }

                    serializedServiceContent.Add(serviceContent);
                }
            }

            return serializedServiceContent.ToArray();
        }

        /// <summary>
        /// Keeps the input order of properties. A property that SerializeServiceContentProperty
        /// cannot map is still added, so the result can hold null entries.
        /// </summary>
        private static PropertyValue[] SerializeServiceContentProperties(IList<IProperty> inputProperties, bool deltaSync)
        {
            var serializedServiceContent = new List<PropertyValue>();
            if (inputProperties != null)
            {
                foreach (var item in inputProperties)
                {
                    // When deltaSync is false, the short-circuit skips HasUncommittedChanges
                    // entirely and every property passes.
                    if (!deltaSync || item.HasUncommittedChanges())
                    {
                        serializedServiceContent.Add(SerializeServiceContentProperty(item));
                    }
                }
            }

            return serializedServiceContent.ToArray();
        }

        /// <summary>
        /// Chooses a transfer type from MetaProperty.PropertyType and casts the property to the
        /// matching generic IProperty. If the runtime property does not implement that generic
        /// type, the cast throws InvalidCastException. The method returns null for a null property,
        /// a null MetaProperty, or a property type with no case below.
        /// </summary>
        public static PropertyValue SerializeServiceContentProperty(IProperty inputProperty)
        {
            PropertyValue result = null;
            if (inputProperty != null && inputProperty.MetaProperty != null)
            {
                var propType = inputProperty.MetaProperty.PropertyType;
                switch (propType)
                {
                    // Icon, File and Image properties all travel as PNG icon data in the same
                    // transfer type.
                    case PropertyTypes.Icon:
                    case PropertyTypes.File:
                    case PropertyTypes.Image:
                        result = new PngIconPropertyValue { Value = ((IProperty<PngIconData>)inputProperty).Value };
                        break;
                    // FileWithThumbnail uses the same PNG icon shape as the cases above.
                    case PropertyTypes.FileWithThumbnail:
                        result = new PngIconPropertyValue { Value = ((IProperty<PngIconData>)inputProperty).Value };
                        break;
                    case PropertyTypes.Chart:
                        result = new TypePropertyValue<ChartData> { Value = ((IProperty<ChartData>)inputProperty).Value };
                        break;
                    case PropertyTypes.FileReference:
                        result = new FileReferencePropertyValue { Value = ((IProperty<FileReferenceData>)inputProperty).Value };
                        break;
                    // Each typed scalar case copies Value and then collects one entry per index,
                    // from 0 to IndexCount minus one. For example, an IndexCount of 3 gives an
                    // IndexValues array of length 3, and an IndexCount of 0 gives an empty array.
                    case PropertyTypes.Bool:
                        result = new TypePropertyValue<bool?> { Value = ((IProperty<bool?>)inputProperty).Value };
                        // The values are collected in a temporary collection and assigned as an
                        // array only after the loop.
                        var boolValues = new ObservableCollection<bool?>();
                        for (var i = 0; i < ((IProperty<bool?>)inputProperty).MetaProperty.IndexCount; i++)
                        {
                            boolValues.Add(((IProperty<bool?>)inputProperty).IndexValue(i));
                        }

                        ((TypePropertyValue<bool?>)result).IndexValues = boolValues.ToArray();
                        break;
                    // Strings follow the same Value plus indexed values pattern as Bool.
                    case PropertyTypes.String:
                        result = new TypePropertyValue<string> { Value = ((IProperty<string>)inputProperty).Value };
                        var stringValues = new ObservableCollection<string>();
                        for (var i = 0; i < ((IProperty<string>)inputProperty).MetaProperty.IndexCount; i++)
                        {
                            stringValues.Add(((IProperty<string>)inputProperty).IndexValue(i));
                        }

                        ((TypePropertyValue<string>)result).IndexValues = stringValues.ToArray();
                        break;
                    // Integers follow the same pattern, with each index read through IndexValue.
                    case PropertyTypes.Int:
                        result = new TypePropertyValue<int?> { Value = ((IProperty<int?>)inputProperty).Value };
                        var intValues = new ObservableCollection<int?>();
                        for (var i = 0; i < ((IProperty<int?>)inputProperty).MetaProperty.IndexCount; i++)
                        {
                            intValues.Add(((IProperty<int?>)inputProperty).IndexValue(i));
                        }

                        ((TypePropertyValue<int?>)result).IndexValues = intValues.ToArray();
                        break;
                    // Doubles follow the same pattern as the other typed scalars.
                    case PropertyTypes.Double:
                        result = new TypePropertyValue<double?> { Value = ((IProperty<double?>)inputProperty).Value };
                        var doubleValues = new ObservableCollection<double?>();
                        for (var i = 0; i < ((IProperty<double?>)inputProperty).MetaProperty.IndexCount; i++)
                        {
                            doubleValues.Add(((IProperty<double?>)inputProperty).IndexValue(i));
                        }

                        ((TypePropertyValue<double?>)result).IndexValues = doubleValues.ToArray();
                        break;
                    // DateTime values follow the same pattern; the values are passed on unchanged.
                    case PropertyTypes.DateTime:
                        result = new TypePropertyValue<DateTime?> { Value = ((IProperty<DateTime?>)inputProperty).Value };
                        var dateValues = new ObservableCollection<DateTime?>();
                        for (var i = 0; i < ((IProperty<DateTime?>)inputProperty).MetaProperty.IndexCount; i++)
                        {
                            dateValues.Add(((IProperty<DateTime?>)inputProperty).IndexValue(i));
                        }

                        ((TypePropertyValue<DateTime?>)result).IndexValues = dateValues.ToArray();
                        break;
                    // Guid reads its indexed values from the property's own IndexValues collection
                    // instead of looping over IndexCount. It also carries the property's
                    // FilterQuery.
                    case PropertyTypes.Guid:
                        result = new GuidPropertyValue();
                        var anotherPropType = (IProperty<Guid?>)inputProperty;
                        ((GuidPropertyValue)result).Value = anotherPropType.Value;
                        ((GuidPropertyValue)result).FilterQuery = anotherPropType.FilterQuery;
                        ((GuidPropertyValue)result).IndexValues = anotherPropType.IndexValues.ToArray();
                        break;
                    // Geo values are copied field by field into a new GeoData. A null source
                    // leaves Value null, and the DTO is still returned.
                    case PropertyTypes.Geo:
                        result = new GeoPropertyValue();
                        var geoPropertyValue = (IProperty<GeoData>)inputProperty;
                        if (geoPropertyValue.Value != null)
                        {
                            ((GeoPropertyValue)result).Value = new GeoData();
                            ((GeoPropertyValue)result).Value.Lat = geoPropertyValue.Value.Lat;
                            ((GeoPropertyValue)result).Value.Lon = geoPropertyValue.Value.Lon;
                            ((GeoPropertyValue)result).Value.Alt = geoPropertyValue.Value.Alt;
                        }

                        break;
                    // Geography copies GeoType and Points into a new Geography. A null source
                    // leaves Value null.
                    case PropertyTypes.Geography:
                        result = new GeographyPropertyValue();
                        var geographyPropertyValue = (IProperty<Geography>)inputProperty;
                        if (geographyPropertyValue.Value != null)
                        {
                            ((GeographyPropertyValue)result).Value = new Geography();
                            ((GeographyPropertyValue)result).Value.GeoType = geographyPropertyValue.Value.GeoType;
                            ((GeographyPropertyValue)result).Value.Points = geographyPropertyValue.Value.Points;
                        }

                        break;
                }

                // Shared metadata is set only when a case above produced a DTO, so unmapped types
                // stay null.
                if (result != null)
                {
                    result.DisplayValue = inputProperty.DisplayValue;
                    result.MetaPropertyID = inputProperty.MetaUID;
                    result.ValidationTS = inputProperty.ValidationTS;
                    result.ValidationLogin = inputProperty.ValidationLogin;
                    // A present ValueDefinition is converted to int; an absent one stays null.
                    result.ValueDefinition = inputProperty.ValueDefinition.HasValue ? (int?)inputProperty.ValueDefinition.Value : null;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each relation by its Type, keeping the input order and each relation's IsDeleted
        /// flag.
        /// </summary>
        private static TreeItemRelationBase[] SerializeServiceRelations(IList<IServiceRelation> knownServiceRelations)
        {
            if (knownServiceRelations == null || knownServiceRelations.Count == 0)
            {
                return null;
            }
            else
            {
                var serializedServiceRelations = new List<TreeItemRelationBase>();
                foreach (var item in knownServiceRelations)
                {
                    TreeItemRelationBase serializedServiceRelation;
                    // Root relations carry only the child.
                    if (item.Type == ServiceRelationType.Root)
                    {
                        serializedServiceRelation = new RootTreeItemRelation(item.Child)
                                                        {
                                                            IsDeleted = item.IsDeleted
                                                        };
                    }
                    else if (item.Type == ServiceRelationType.Infrastructure)
                    {
                        serializedServiceRelation = new InfrastructureTreeItemRelation(item.Child)
                                                        {
                                                            IsDeleted = item.IsDeleted
                                                        };
                    }
                    else
                    {
                        serializedServiceRelation = new TreeItemRelation(item.Parent, item.Child)
                                                        {
                                                            IsDeleted = item.IsDeleted
                                                        };
                    }

                    serializedServiceRelations.Add(serializedServiceRelation);
                }

                return serializedServiceRelations.ToArray();
            }
        }
    }
}
