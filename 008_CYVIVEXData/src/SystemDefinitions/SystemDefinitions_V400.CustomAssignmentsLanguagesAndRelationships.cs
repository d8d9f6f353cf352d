/*
 * Seeds the system meta model of an environment. It registers meta class system objects with their
 * custom counterparts, loads or creates the language list, and defines relationship instances
 * between system meta classes, each under a fixed GUID. The environment is the shared state:
 * AddSystemObject writes keys, and later GetSystemMetaClass calls read roles back by those same
 * SystemObjects keys. Every relationship method follows one sequence: obtain the instance by GUID,
 * set name and description, set both roles and the relation data class, register it under a system
 * object key, and save. The language method either hands stored languages to the environment or
 * creates three defaults and hands those over.
 */
using System;
using System.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    internal partial class SystemDefinitions_V400 : SystemDefinitionsBase
    {
        /// <summary>
        /// Registers each meta class key with five values: the key, the UID of the system meta
        /// class, MetaClassMetaClass.UID, the UID of the matching custom meta class, and
        /// MetaClassMetaClass.UID again. The third and fifth arguments are MetaClassMetaClass.UID
        /// in every call, including the call for MetaClassMetaClass itself. Several relationship
        /// methods below look up their roles through keys from this list, such as RuleMetaClass,
        /// UserGroupMetaClass and QueryMetaClass.
        /// </summary>
        protected void AddDefaultCustomSystemObjectAssignments(CYVIVEXEnvironment environment)
        {
            environment.AddSystemObject(SystemObjects.ApplicationMetaClass, ApplicationMetaClass.UID, MetaClassMetaClass.UID, CustomApplicationMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.ContextMetaClass, ContextMetaClass.UID, MetaClassMetaClass.UID, CustomContextMetaClass.UID, MetaClassMetaClass.UID);
            // The FileDocumentClass key is registered with the FileDocumentMetaClass and
            // CustomFileDocumentMetaClass UIDs, so the key name and the stored UIDs do not share a
            // name.
            environment.AddSystemObject(SystemObjects.FileDocumentClass, FileDocumentMetaClass.UID, MetaClassMetaClass.UID, CustomFileDocumentMetaClass.UID, MetaClassMetaClass.UID);
            // RFIDTagScanQueryClass here and RFIDTagScanQueryMetaClass further down are both
            // registered with the same RFIDTagScanQueryMetaClass and
            // CustomRFIDTagScanQueryMetaClass UIDs, so two keys lead to one pair of UIDs.
            environment.AddSystemObject(SystemObjects.RFIDTagScanQueryClass, RFIDTagScanQueryMetaClass.UID, MetaClassMetaClass.UID, CustomRFIDTagScanQueryMetaClass.UID, MetaClassMetaClass.UID);


            environment.AddSystemObject(SystemObjects.MetaClassMetaClass, MetaClassMetaClass.UID, MetaClassMetaClass.UID, CustomMetaClassMetaClass.UID, MetaClassMetaClass.UID); // CYVIVEXClass = 0
            environment.AddSystemObject(SystemObjects.MetaClassScopeMetaClass, MetaClassScopeMetaClass.UID, MetaClassMetaClass.UID, CustomMetaClassScopeMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.MetaPropertyMetaClass, MetaPropertyMetaClass.UID, MetaClassMetaClass.UID, CustomMetaPropertyMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.MetaQueryScopeMetaClass, MetaQueryScopeMetaClass.UID, MetaClassMetaClass.UID, CustomMetaQueryScopeMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.MetaQueryViewItemMetaClass, MetaQueryViewItemMetaClass.UID, MetaClassMetaClass.UID, CustomMetaQueryViewItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.QueryViewItemMetaClass, QueryViewItemMetaClass.UID, MetaClassMetaClass.UID, CustomQueryViewItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.ReferenceMetaClass, ReferenceMetaClass.UID, MetaClassMetaClass.UID, CustomReferenceMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.ReferenceViewItemMetaClass, ReferenceViewItemMetaClass.UID, MetaClassMetaClass.UID, CustomReferenceViewItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.RelationDataMetaClass, RelationDataMetaClass.UID, MetaClassMetaClass.UID, CustomRelationDataMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.RelationViewItemMetaClass, RelationViewItemMetaClass.UID, MetaClassMetaClass.UID, CustomRelationViewItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.RFIDTagScanQueryMetaClass, RFIDTagScanQueryMetaClass.UID, MetaClassMetaClass.UID, CustomRFIDTagScanQueryMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.SatelliteMetaClass, SatelliteMetaClass.UID, MetaClassMetaClass.UID, CustomSatelliteMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.ViewMetaClass, ViewMetaClass.UID, MetaClassMetaClass.UID, CustomViewMetaClass.UID, MetaClassMetaClass.UID);
            // WorkflowMetaClass is read back as the second role by both workflow relationship
            // methods below.
            environment.AddSystemObject(SystemObjects.WorkflowMetaClass, WorkflowMetaClass.UID, MetaClassMetaClass.UID, CustomWorkflowMetaClass.UID, MetaClassMetaClass.UID);


            // This group covers relations, units, display data, user groups, rules, selective
            // lists, queries, logins, consumers, scopes and replication configuration.
            // RelationMetaClass from this group is the class every relationship method below
            // obtains its instances from.
            environment.AddSystemObject(SystemObjects.RelationMetaClass, RelationMetaClass.UID, MetaClassMetaClass.UID, CustomRelationMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.UnitMetaClass, UnitMetaClass.UID, MetaClassMetaClass.UID, CustomUnitMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.UnitItemMetaClass, UnitItemMetaClass.UID, MetaClassMetaClass.UID, CustomUnitItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.MetaClassDisplayDataMetaClass, MetaClassDisplayDataMetaClass.UID, MetaClassMetaClass.UID, CustomMetaClassDisplayDataMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.InstanceDisplayDataMetaClass, InstanceDisplayDataMetaClass.UID, MetaClassMetaClass.UID, CustomInstanceDisplayDataMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.SortedRelationDataMetaClass, SortedRelationDataMetaClass.UID, MetaClassMetaClass.UID, CustomSortedRelationDataMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.UserGroupMetaClass, UserGroupMetaClass.UID, MetaClassMetaClass.UID, CustomUserGroupMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.RuleMetaClass, RuleMetaClass.UID, MetaClassMetaClass.UID, CustomRuleMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.RuleItemMetaClass, RuleItemMetaClass.UID, MetaClassMetaClass.UID, CustomRuleItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.SelectiveListMetaClass, SelectiveListMetaClass.UID, MetaClassMetaClass.UID, CustomSelectiveListMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.SelectiveItemMetaClass, SelectiveItemMetaClass.UID, MetaClassMetaClass.UID, CustomSelectiveItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.QueryMetaClass, QueryMetaClass.UID, MetaClassMetaClass.UID, CustomQueryMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.QueryItemMetaClass, QueryItemMetaClass.UID, MetaClassMetaClass.UID, CustomQueryItemMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.LoginMetaClass, LoginMetaClass.UID, MetaClassMetaClass.UID, CustomLoginMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.ConsumerMetaClass, ConsumerMetaClass.UID, MetaClassMetaClass.UID, CustomConsumerMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.AbstractScopeMetaClass, AbstractScopeMetaClass.UID, MetaClassMetaClass.UID, CustomAbstractScopeMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.DocumentReplicationConfigurationMetaClass, DocumentReplicationConfigurationMetaClass.UID, MetaClassMetaClass.UID, CustomDocumentReplicationConfigurationMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.InstanceReplicationConfigurationMetaClass, InstanceReplicationConfigurationMetaClass.UID, MetaClassMetaClass.UID, CustomInstanceReplicationConfigurationMetaClass.UID, MetaClassMetaClass.UID);
            environment.AddSystemObject(SystemObjects.RelationReplicationConfigurationMetaClass, RelationReplicationConfigurationMetaClass.UID, MetaClassMetaClass.UID, CustomRelationReplicationConfigurationMetaClass.UID, MetaClassMetaClass.UID);
        }

        /// <summary>
        /// Loads the stored languages and passes them to the environment. Only when none are found
        /// does it first create the three default languages, so on a populated store this method
        /// writes nothing. The languageMetaClass argument is used only to obtain instances for the
        /// fixed LANGUAGE_ID constants.
        /// </summary>
        protected void InitializeSystemLanguages(LanguageMetaClass languageMetaClass, CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<Language> languages = environment.CYVIVEXDataFactory().Languages();
            // A null result and an empty list are treated alike, so both lead to seeding the
            // defaults.
            if (languages == null || languages.Count == 0)
            {
                // english
                Language english = languageMetaClass.GetOrCreateInstance(LANGUAGE_ID_EN) as Language;
                // The flag is set before any value is written and stays true through Save and
                // SetLanguageInfo. It is cleared only at the end of this branch.
                english.DetachAutoLanguageManagement = true;
                english.Name = "en";
                english.Namespace = "System";
                // Each language gets a display name per language code. Here only the English and
                // German codes receive names, for all three languages.
                english.TrySetValue(SystemStrings.System_MultilangName, (int)Language.LanguageCode.English, "English");
                english.TrySetValue(SystemStrings.System_MultilangName, (int)Language.LanguageCode.German, "Englisch");
                // Only English has System_Active set in this method. German and Portuguese are
                // saved without setting it here.
                english.TrySetValue(SystemStrings.System_Active, true);
                // OrderID gives German 0, English 1 and Portuguese 2. This differs from the
                // creation order English, German, Portuguese, which is also the order of the list
                // built below.
                english.OrderID = 1;
                english.Save();

                // german
                Language german = languageMetaClass.GetOrCreateInstance(LANGUAGE_ID_DE) as Language;
                german.DetachAutoLanguageManagement = true;
                german.Name = "de";
                german.Namespace = "System";
                german.TrySetValue(SystemStrings.System_MultilangName, (int)Language.LanguageCode.English, "German");
                german.TrySetValue(SystemStrings.System_MultilangName, (int)Language.LanguageCode.German, "Deutsch");
                german.OrderID = 0;
                german.Save();

                // portuguese
                Language portuguese = languageMetaClass.GetOrCreateInstance(LANGUAGE_ID_PT) as Language;
                portuguese.DetachAutoLanguageManagement = true;
                portuguese.Name = "pt";
                portuguese.Namespace = "System";
                portuguese.TrySetValue(SystemStrings.System_MultilangName, (int)Language.LanguageCode.English, "Portuguese");
                portuguese.TrySetValue(SystemStrings.System_MultilangName, (int)Language.LanguageCode.German, "Portugiesisch");
                portuguese.OrderID = 2;
                portuguese.Save();

                // The list is built from the objects just saved rather than reloaded from the
                // factory, so the environment receives the same instances whose flags are reset
                // next.
                languages = new CYVIVEXClassList<Language>{ english, german, portuguese };
                environment.SetLanguageInfo(languages);

                // reset flags
                german.DetachAutoLanguageManagement = false;
                // The flags are cleared after SetLanguageInfo, and no Save follows in this method,
                // so the reset applies to these instances only.
                english.DetachAutoLanguageManagement = false;
                portuguese.DetachAutoLanguageManagement = false;
            }
            else
            {
                // Stored languages are handed over as loaded; their names, flags and order are not
                // touched on this path.
                environment.SetLanguageInfo(languages);
            }

        }

        /// <summary>
        /// Defines the link from meta classes to meta properties, using the caller's
        /// relationDataMetaClass as the data class of each link. The roles are looked up by the
        /// CYVIVEXClass and MetaPropertyClass keys at call time, so whatever GetSystemMetaClass
        /// returns for them is what gets stored.
        /// </summary>
        protected void DefineSystemRelationship_MetaClass2MetaProperty(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            // (MetaClass)0:1 --Meta-Property--> 0:n (MetaProperty)
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_MC2MP_GUID) as Relationship;
            // The instance is selected by SYSREL_MC2MP_GUID, and Name and Description are written
            // on every call, so a relationship already stored under that GUID gets these values
            // again.
            relationship.Name                                       = "SYSREL_METAPROPERTY";
            relationship.Description                                = "MetaProperties";
            // The first role uses the CYVIVEXClass system object, not MetaClassMetaClass. Both keys
            // are filled by AddDefaultCustomSystemObjectAssignments and must already be registered
            // when this runs.
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.CYVIVEXClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaPropertyClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            // Registration happens before Save, so the environment already holds the relationship
            // under this key even if Save throws.
            environment.AddSystemObject(SystemObjects.MetaClass_to_MetaProperty_Relation, relationship);

            // Save runs last, after both roles and the data class are set, so the saved
            // relationship carries all of them.
            relationship.Save();
        }

        /// <summary>
        /// Links rule meta classes to rule item meta classes through the RuleMetaClass and
        /// RuleItemMetaClass keys, both registered in AddDefaultCustomSystemObjectAssignments. The
        /// result is stored under Rule_to_RuleItem_Relation and saved.
        /// </summary>
        protected void DefineSystemRelationship_Rule2RuleItem(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
           
            // Rule --Parent/Child--> RuleItem
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_RU2RI_GUID) as Relationship; 
            relationship.Name = "SYSREL_RULE";
            relationship.Description = "Rule <-> RuleItem";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.RuleMetaClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.RuleItemMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            environment.AddSystemObject(SystemObjects.Rule_to_RuleItem_Relation, relationship);

            relationship.Save();
        }

        /// <summary>
        /// Uses SYSREL_MC2RU_GUID and stores the result under MetaClass_to_Rule_Relation. As in
        /// every relationship method here, the relation data class comes from the caller unchanged.
        /// </summary>
        protected void DefineSystemRelationship_MetaClass2Rule(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {

            // This uses the same role pattern as the meta property relationship, with CYVIVEXClass as
            // the first role, but the second role is the rule meta class.
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_MC2RU_GUID) as Relationship;
            relationship.Name = "SYSREL_METARULE";
            relationship.Description = "MetaClass <-> Rule";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.CYVIVEXClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.RuleMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            environment.AddSystemObject(SystemObjects.MetaClass_to_Rule_Relation, relationship);

            relationship.Save();
        }

        /// <summary>
        /// Unlike most relationship methods here, this one parses its GUID from a literal on each
        /// call instead of reading a constant. The literal must stay the same across runs for each
        /// call to address the same relationship instance.
        /// </summary>
        protected void DefineSystemRelationship_MetaClass2Workflow(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            // (MetaClass)0:1 --Meta-Workflow--> 0:n (Workflow)
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(Guid.Parse("2e79ff0e-f5fc-4056-8ea1-76263a521008")) as Relationship;
            relationship.Name = "SYSREL_METAWORKFLOW";
            relationship.Description = "MetaClass <-> Workflow";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.CYVIVEXClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.WorkflowMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            environment.AddSystemObject(SystemObjects.MetaClass_to_Workflow_Relation, relationship);


            relationship.Save();
        }

        /// <summary>
        /// Connects the UIActionClass key to WorkflowMetaClass, again using an inline parsed GUID.
        /// UIActionClass is not one of the keys registered by
        /// AddDefaultCustomSystemObjectAssignments.
        /// </summary>
        protected void DefineSystemRelationship_UIAction2Workflow(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {   
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(Guid.Parse("ccbaf680-4115-4f81-bf8f-00e22062cfef")) as Relationship;
            relationship.Name = "SYSREL_UIACTION_WORKFLOW";
            relationship.Description = "UIAction <-> Workflow";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.UIActionClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.WorkflowMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            // The UIAction relationships are registered under their own keys, so the two links
            // from UIActionClass stay distinct although they share a first role.
            environment.AddSystemObject(SystemObjects.UIAction_to_Workflow_Relation, relationship);

            relationship.Save();
        }

        /// <summary>
        /// Registers under UIActionToParameterRelation. This key name is written without the
        /// underscores the other relationship keys use, so lookups of this relationship must use
        /// that exact spelling.
        /// </summary>
        protected void DefineSystemRelationship_UIAction2Parameter(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_UI2PARAM_GUID) as Relationship;
            relationship.Name = "SYSREL_UIACTION_PARAMETER";
            relationship.Description = "UIAction <-> Parameter";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.UIActionClass));
            // The second role is the CYVIVEXClass system object rather than a specific parameter
            // class.
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.CYVIVEXClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            environment.AddSystemObject(SystemObjects.UIActionToParameterRelation, relationship);

            relationship.Save();
        }

        /// <summary>
        /// Connects user groups to logins through the UserGroupMetaClass and LoginMetaClass keys.
        /// The result is stored under Group_to_Login_Relation.
        /// </summary>
        protected void DefineSystemRelationship_UserGroup2Login(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            // (UserGroup)0:1 --UsergroupLogin--> 0:n (Login)

            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_GR2LOGIN_GUID) as Relationship;
            relationship.Name = "SYSREL_GROUP_LOGIN";
            relationship.Description = "Usergroup <-> Login";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.UserGroupMetaClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.LoginMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            environment.AddSystemObject(SystemObjects.Group_to_Login_Relation, relationship);

            relationship.Save();
        }

        /// <summary>
        /// This is the only relationship method here that also sets
        /// Relation_RelationInheritanceMetaClass, taking its value from
        /// relationDataMetaClass.Inheritance.
        /// </summary>
        protected void DefineSystemRelationship_Query2QueryItem(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            // (QueryMetaClass)0:1 --QueryItem--> 0:n (QueryItem)
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_QY2QI_GUID) as Relationship;
            relationship.Name = "SYSREL_QUERY";
            relationship.Description = "Query item";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.QueryMetaClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.QueryItemMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            // With a null relationDataMetaClass, this property access throws before the
            // relationship is registered or saved. The other relationship methods pass the
            // argument straight to SetValue instead.
            relationship[SystemStrings.Relation_RelationInheritanceMetaClass].SetValue(relationDataMetaClass.Inheritance);
            environment.AddSystemObject(SystemObjects.Query_to_QueryItem_Relation, relationship);

            relationship.Save();
        }


        /// <summary>
        /// Links the UBIPresetMetaClass key to UserGroupMetaClass. UBIPresetMetaClass is not one of
        /// the keys registered by AddDefaultCustomSystemObjectAssignments.
        /// </summary>
        protected void DefineSystemRelationship_Preset2UserGroup(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
        {
            // (UBIPreset)0:1 --PresetUserGroup--> 0:n (UserGroup)
            Relationship relationship = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_PRESET_USERGROUP_GUID) as Relationship;
            relationship.Name = "SYSREL_PRESET_USERGROUP";
            relationship.Description = "Preset <-> User Group";
            relationship[SystemStrings.Relation_FirstRole].SetValue(environment.GetSystemMetaClass(SystemObjects.UBIPresetMetaClass));
            relationship[SystemStrings.Relation_SecondRole].SetValue(environment.GetSystemMetaClass(SystemObjects.UserGroupMetaClass));
            relationship[SystemStrings.Relation_RelationDataClass].SetValue(relationDataMetaClass);
            environment.AddSystemObject(SystemObjects.Preset_to_UserGroup_Relation, relationship);

            // As in the other relationship methods, Save comes after AddSystemObject, so the key
            // already points at this instance while it is being saved.
            relationship.Save();
        }
    }
}
