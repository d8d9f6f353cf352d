using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Evaluates what a context releases to clients for a service version.
    /// </summary>
    public static class DataEvaluator
    {
        /// <summary>
        /// The service version for a version number: the highest defined version not above it, the
        /// highest defined version for a negative number, Unknown below the first one.
        /// </summary>
        public static ServiceVersions ConvertToServiceVersion(int version)
        {
            IEnumerable<ServiceVersions> defined = Enum.GetValues(typeof(ServiceVersions)).Cast<ServiceVersions>().Where(v => v != ServiceVersions.Unknown);
            if (version < 0)
            {
                return defined.Max();
            }
            ServiceVersions result = ServiceVersions.Unknown;
            foreach (ServiceVersions v in defined)
            {
                if ((int)v <= version && v > result)
                {
                    result = v;
                }
            }
            return result;
        }

        public static MetaDefinitionSerializedItem EvaluateMetaDefinitions(IContext context, int version)
        {
            return EvaluateMetaDefinitions(context, ConvertToServiceVersion(version));
        }

        /// <summary>
        /// One meta definition per scope of the context that initializes it, the selective lists they use,
        /// and the administrative information: which definition serves which scope, the validity borders,
        /// hash relevant property names and multi-language texts. Null without a context.
        /// </summary>
        public static MetaDefinitionSerializedItem EvaluateMetaDefinitions(IContext context, ServiceVersions version)
        {
            if (context == null)
            {
                return null;
            }
            List<MetaDefinition> metaDefinitions = new List<MetaDefinition>();
            Dictionary<Guid, SelectiveList> selectiveLists = new Dictionary<Guid, SelectiveList>();
            AdministrativeInfoTag adminInfo = new AdministrativeInfoTag() { ScopeTag = new Dictionary<Guid, Guid>() };
            List<MetaDefsValidityBorderItem> validityBorders = new List<MetaDefsValidityBorderItem>();
            List<MetaDefsMultiStrings> hashNames = new List<MetaDefsMultiStrings>();
            List<MetaDefsMultiLangText> multiLanguageItems = new List<MetaDefsMultiLangText>();

            List<IContextScope> scopes = context.ContextItems();
            if (scopes != null)
            {
                foreach (IContextScope scope in scopes)
                {
                    MetaDefinition metaDefinition = CreateMetaDefinitionInstance(version);
                    if (scope == null || !scope.InitializeMetaDefinition(metaDefinition, context))
                    {
                        continue;
                    }
                    metaDefinitions.Add(metaDefinition);
                    adminInfo.ScopeTag[scope.UID] = metaDefinition.ID;

                    List<SelectiveList> lists = metaDefinition.SelectiveLists();
                    if (lists != null)
                    {
                        foreach (SelectiveList list in lists)
                        {
                            if (list != null && !selectiveLists.ContainsKey(list.ID))
                            {
                                selectiveLists.Add(list.ID, list);
                            }
                        }
                    }
                    if (metaDefinition.ValidityBorderItems != null)
                    {
                        validityBorders.AddRange(metaDefinition.ValidityBorderItems.Where(i => !validityBorders.Contains(i)));
                    }
                    if (metaDefinition.HashRelevantPropertyNames != null)
                    {
                        hashNames.Add(metaDefinition.HashRelevantPropertyNames);
                    }
                    if (metaDefinition.MultiLanguageItem != null)
                    {
                        multiLanguageItems.Add(metaDefinition.MultiLanguageItem);
                    }
                }
            }

            adminInfo.ValidityBorderItems = validityBorders.ToArray();
            adminInfo.HashIncludedPropertyNames = hashNames.ToArray();
            adminInfo.MultiLanguageItems = multiLanguageItems.ToArray();
            return new MetaDefinitionSerializedItem(metaDefinitions.ToArray(), selectiveLists.Values.ToArray()) { AdminInfoTag = adminInfo };
        }

        /// <summary>
        /// The set in the contracts of an older service version: each definition and meta property is copied into the
        /// contract of that version; selective lists and the administrative information stay as they are.
        /// </summary>
        public static MetaDefinitionSerializedItem DownGradeMetaDefinitionToVersion(MetaDefinitionSerializedItem item, ServiceVersions version)
        {
            if (item == null)
            {
                return null;
            }
            List<MetaDefinition> definitions = new List<MetaDefinition>();
            if (item.MetaDefinitions != null)
            {
                foreach (MetaDefinition definition in item.MetaDefinitions)
                {
                    MetaDefinition target = CreateMetaDefinitionInstance(version);
                    definition.Downgrade(target);
                    List<MetaProperty> properties = new List<MetaProperty>();
                    foreach (MetaProperty property in definition.MetaProperties)
                    {
                        MetaProperty targetProperty = Tool.DataFactory.CreateMetaPropertyInstance(version, (PropertyTypes)property.PropertyType);
                        property.Downgrade(targetProperty);
                        properties.Add(targetProperty);
                    }
                    target.MetaProperties = properties.ToArray();
                    definitions.Add(target);
                }
            }
            return new MetaDefinitionSerializedItem(definitions.ToArray(), item.SelectiveLists) { AdminInfoTag = item.AdminInfoTag };
        }

        /// <summary>
        /// Each definition's display string in the given language, where its multi-language text has one.
        /// </summary>
        public static MetaDefinition[] TranslateInternationalTexts(MetaDefinition[] definitions, MetaDefsMultiLangText[] texts, int language)
        {
            if (definitions != null && texts != null)
            {
                foreach (MetaDefinition definition in definitions)
                {
                    MetaDefsMultiLangText text = texts.FirstOrDefault(t => t != null && t.ID == definition.ID);
                    string translated = text != null ? text.GetText(language) : null;
                    if (!string.IsNullOrEmpty(translated))
                    {
                        definition.DisplayString = translated;
                    }
                }
            }
            return definitions;
        }

        /// <summary>
        /// Each item's description in the given language, where the description holds a text per language (one
        /// index per language).
        /// </summary>
        public static SelectiveList[] TranslateInternationalTexts(SelectiveList[] lists, int language)
        {
            if (lists != null)
            {
                foreach (SelectiveList list in lists.Where(l => l != null && l.Items != null))
                {
                    foreach (SelectiveItem item in list.Items)
                    {
                        string[] texts = item != null && item.Description != null ? item.Description.IndexValues : null;
                        if (texts != null && language >= 0 && language < texts.Length && !string.IsNullOrEmpty(texts[language]))
                        {
                            item.Description.Value = texts[language];
                        }
                    }
                }
            }
            return lists;
        }

        private static MetaDefinition CreateMetaDefinitionInstance(ServiceVersions version)
        {
            if (version >= ServiceVersions.V250)
                return new CYVIVEX.Service.DTO.V250.MetaDefinition(version);
            if (version >= ServiceVersions.V240)
                return new CYVIVEX.Service.DTO.V240.MetaDefinition(version);
            return new MetaDefinition(version);
        }
    }
}
