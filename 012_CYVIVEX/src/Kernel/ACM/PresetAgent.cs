/*
 * Builds a client configuration envelope out of the preset object model. Evaluate first collects
 * the base settings, which are preset settings not tied to a preset. It then walks the contexts of
 * one application, or of every application, to the presets that reference them, and turns each
 * preset's user groups into one account per login. Last, it removes duplicate accounts and
 * attaches the global shared presets and the application's own setting configuration. Settings are
 * layered by name through MergeSettings, each layer replacing same-named entries of the one
 * before: base, preset, user group, then the application and context names. Environment,
 * Application and Factory are set once in the constructor and read by every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V250;

namespace CYVIVEX.Kernel.ACM
{
    /// <summary>
    /// Holds no results between calls, so Evaluate can be run again and rebuilds the whole envelope
    /// each time.
    /// </summary>
    public class PresetAgent
    {
        #region Protected and Internal Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetAgent"/> class.
        /// </summary>
        /// <param name="environment">The connected environment.</param>
        /// <param name="factory">The preset factory to be used to create DTO instances.</param>
        /// <param name="application">The application to evaluate. May be null to evaluate all applications.</param>
        /// <exception cref="System.ArgumentNullException">Factory must not be null</exception>
        public PresetAgent(CYVIVEXEnvironment environment, IPresetObjectFactory factory, ApplicationContext application)
        {
            // Only the factory is checked here; environment and application are stored as given,
            // and a null application switches Evaluate to walking all applications.
            if (factory == null)
            {
                throw new ArgumentNullException("Factory must not be null");
            }

            Application = application;
            Environment = environment;
            this.Factory = factory;
        }

        #endregion Protected and Internal Constructors

        #region Protected and Internal Properties

        /// <summary>
        /// When null, Evaluate gathers accounts from every application instance and leaves the
        /// envelope's SettingConfiguration null.
        /// </summary>
        protected ApplicationContext Application { get; set; }
        protected CYVIVEXEnvironment Environment { get; set; }
        protected IPresetObjectFactory Factory { get; set; }

        #endregion Protected and Internal Properties

        #region Public Methods

        /// <summary>
        /// Evaluates the presets and creates a <see cref="BCClientConfigurationEnvelope"/>.
        /// </summary>
        /// <returns>A list of client configuration objects</returns>
        public virtual BCClientConfigurationEnvelope Evaluate()
        {
            // The envelope is created only after the accounts are gathered, so the account work is
            // done even when the factory later yields no envelope.
            BCClientConfigurationEnvelope rootConfig = null;
            UserAccountData[] accounts = null;

            // Base settings are queried once here and passed down to every application, preset and
            // user group, so the query is not repeated for each one.
            List<Setting> baseSettings = EvaluateBaseSettings();
            if (Application == null)
            {
                accounts = EvaluateAllApplications(baseSettings);
            }
            else
            {
                accounts = EvaluateApplication(Application, baseSettings);
            }

            // A null envelope skips all of the steps below, and Evaluate then returns null.
            rootConfig = EvaluateBasicEnvelope();
            if (rootConfig != null)
            {
                // With no accounts, Accounts keeps whatever value the factory gave the envelope
                // instead of being set to an empty array.
                if (accounts != null && accounts.Length > 0)
                {
                    // Logins that appear under several presets or applications are collapsed here
                    // to one account per username.
                    rootConfig.Accounts = UniqueAccountData(accounts);
                }

                // Only shared presets flagged GLOBAL land on the envelope; non-global ones are
                // attached per account in CreateUserAccountData.
                rootConfig.SharedPresets = EvaluateGlobalSharedPresets();

                // Returns null when Application is null, so the all-applications path never has a
                // top-level setting configuration.
                rootConfig.SettingConfiguration = EvaluateSettingConfiguration(Application);
            }

            return rootConfig;
        }

        /// <summary>
        /// Walks the same application, context and preset path as EvaluateApplication, but stops at
        /// the first Preset for which the factory yields a PreSet. It returns only that preset's
        /// own settings, without base or group layers. Null comes back if there is no application,
        /// no context relationship or no matching preset.
        /// </summary>
        private PreSet EvaluateSettingConfiguration(ApplicationContext application)
        {
            if (application != null)
            {
                Relationship contextRelation;

                if (TryGetSystemRelationship(SystemObjects.RELATION_APPLICATION_CONTEXTS, out contextRelation))
                {
                    foreach (Context context in application.Contexts())
                    {
                        RelationData rData = application.GetRelationDataObject(contextRelation, context);
                        if (rData != null)
                        {
                            // Presets are found backwards: among the objects of the preset
                            // metaclass that reference this application-context relation data.
                            foreach (BaseClass bClass in rData.ReferencedByObjects(Preset.SystemMetaClass(Environment)))
                            {
                                if (bClass is Preset)
                                {
                                    PreSet setting = Factory.CreatePreset();
                                    if (setting != null)
                                    {
                                        setting.Name = bClass.Name;
                                        setting.Settings = GetSettingsFromPreset((Preset)bClass).ToArray();
                                        // Returning inside the loops means later contexts and
                                        // presets are ignored; which preset wins depends on the
                                        // order in which Contexts and ReferencedByObjects
                                        // enumerate.
                                        return setting;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Concatenates the per-application results without removing duplicates; UniqueAccountData
        /// does that afterwards. Yields an empty array, not null, when the application metaclass is
        /// missing or no application has accounts.
        /// </summary>
        private UserAccountData[] EvaluateAllApplications(List<Setting> baseSettings)
        {
            List<UserAccountData> ret = new List<UserAccountData>();
            MetaClass applicationMC = ApplicationContext.SystemMetaClass(Environment);
            if (applicationMC != null)
            {
                foreach (BaseClass bClass in applicationMC.Instances())
                {
                    // Instances of the metaclass that are not ApplicationContext objects are
                    // skipped.
                    if (bClass is ApplicationContext)
                    {
                        UserAccountData[] tmp = EvaluateApplication((ApplicationContext)bClass, baseSettings);
                        if (tmp != null)
                        {
                            ret.AddRange(tmp);
                        }
                    }
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Keeps the first account seen for each username and folds the settings of later
        /// duplicates into it. In MergeSettings the later account's settings are the base and the
        /// kept account's are the higher layer, so the first account wins on shared names and only
        /// gains names it lacked. Example: kept {A=1} and later {A=2,B=3} give {A=1,B=3}. Accounts
        /// with a null or empty Username are dropped.
        /// </summary>
        private UserAccountData[] UniqueAccountData(UserAccountData[] userAccounts)
        {
            Dictionary<string, UserAccountData> uniqueAccounts = new Dictionary<string, UserAccountData>();

            if (userAccounts != null)
            {
                foreach (UserAccountData account in userAccounts)
                {
                    if (!string.IsNullOrEmpty(account.Username))
                    {
                        if (uniqueAccounts.ContainsKey(account.Username))
                        {
                            UserAccountData tmpUAccount;
                            if (uniqueAccounts.TryGetValue(account.Username, out tmpUAccount))
                            {
                                // If the kept account has no SettingConfiguration, the duplicate's
                                // settings are discarded rather than merged.
                                if (tmpUAccount.SettingConfiguration != null)
                                {
                                    List<Setting> tmp = new List<Setting>();
                                    tmp.AddRange(MergeSettings(account.SettingConfiguration.Settings, tmpUAccount.SettingConfiguration.Settings));
                                    tmpUAccount.SettingConfiguration.Settings = tmp.ToArray();
                                }
                            }
                        }
                        else
                        {
                            uniqueAccounts.Add(account.Username, account);
                        }
                    }
                }
            }

            // The result can be empty but is never null, even when userAccounts is null.
            return uniqueAccounts.Values.ToArray();
        }

        /// <summary>
        /// Evaluates the base settings from the system object.
        /// </summary>
        /// <returns>The base settings collection</returns>
        protected virtual List<Setting> EvaluateBaseSettings()
        {
            // Returns an empty list, not null, when the reference-preset system string cannot be
            // resolved.
            List<Setting> settings = new List<Setting>();

            string refPresetKey;
            if (Environment.TryGetSystemString(SystemStrings.REF_PRESET, out refPresetKey))
            {
                Query q = Query.CreateTemporaryInstance(Environment, PresetSetting.SystemMetaClass(Environment));
                // Selects preset settings whose reference-preset property is null, that is,
                // settings not attached to any preset, which act as the lowest layer for every
                // account.
                q.AddSearchCriterion<object>(refPresetKey, -1, null, QuerySearchItemOperator.IsNull, true);

                // OfType drops query results that are not PresetSetting, and settings that
                // ConvertToSetting rejects are skipped.
                foreach (PresetSetting presetSetting in q.Evaluate().OfType<PresetSetting>())
                {
                    Setting setting = ConvertToSetting(presetSetting);
                    if (setting != null)
                    {
                        settings.Add(setting);
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Evaluates the basic envelope. The envelope will be used to create the configuration blob.
        /// </summary>
        /// <returns>The envelope with the basic values.</returns>
        protected virtual BCClientConfigurationEnvelope EvaluateBasicEnvelope()
        {
            // RestrictAccounts is set to true and the restriction level to Undefined; the two
            // preset fields are set to null here and filled later by Evaluate.
            BCClientConfigurationEnvelope envelope = Factory.CreateEnvelope();
            if (envelope != null)
            {
                envelope.RestrictAccounts = true;
                envelope.SettingConfiguration = null;
                envelope.SettingRestrictionLevel = (int)PresetRestrictionLevel.Undefined;
                envelope.SharedPresets = null;
            }

            return envelope;
        }

        /// <summary>
        /// Succeeds only when the system object exists and is a Relationship; in every other case
        /// relationship is left null and false is returned.
        /// </summary>
        private bool TryGetSystemRelationship(SystemObjects key, out Relationship relationship)
        {
            relationship = null;
            BaseClass bClass;
            if (Environment.TryGetSystemObject(key, out bClass))
            {
                if (bClass is Relationship)
                {
                    relationship = (Relationship)bClass;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects accounts from every preset that references any context of the application,
        /// tagging each account with the application and context names. Returns null, not an empty
        /// array, when there are none, which is why the callers test for null.
        /// </summary>
        private UserAccountData[] EvaluateApplication(ApplicationContext application, List<Setting> baseSettings)
        {
            if (application != null)
            {
                List<UserAccountData> ret = new List<UserAccountData>();
                Relationship contextRelation;

                if (TryGetSystemRelationship(SystemObjects.RELATION_APPLICATION_CONTEXTS, out contextRelation))
                {
                    foreach (Context context in application.Contexts())
                    {
                        RelationData rData = application.GetRelationDataObject(contextRelation, context);
                        if (rData != null)
                        {
                            foreach (BaseClass bClass in rData.ReferencedByObjects(Preset.SystemMetaClass(Environment)))
                            {
                                if (bClass is Preset)
                                {
                                    // The same preset reached through two contexts is evaluated
                                    // twice, yielding accounts with different context names;
                                    // UniqueAccountData then keeps the first.
                                    UserAccountData[] tmp = EvaluatePreset((Preset)bClass, application.Name, context.Name, baseSettings);
                                    if (tmp != null)
                                    {
                                        ret.AddRange(tmp);
                                    }
                                }
                            }
                        }
                    }
                }

                if (ret.Count > 0)
                {
                    return ret.ToArray();
                }
            }

            return null;
        }

        /// <summary>
        /// Converts the metaclass value type to DTO value type.
        /// </summary>
        /// <param name="presetSetting">The BC setting.</param>
        /// <returns>The DTO setting.</returns>
        protected virtual Setting ConvertToSetting(PresetSetting presetSetting)
        {
            // Each typed case builds a setting only when Value has the declared runtime type;
            // otherwise setting stays null and callers skip it. PropertyTypes.undefined and any
            // other type also give null.
            Setting setting = null;
            if (presetSetting != null)
            {
                switch (presetSetting.PropertyType)
                {
                    case PropertyTypes.Boolean:
                        if (presetSetting.Value is bool)
                        {
                            setting = Factory.CreateSetting<bool>(presetSetting.Name, ((bool)presetSetting.Value));
                        }

                        break;

                    case PropertyTypes.String:
                        // Shared presets kommen als object[]- daher muessen wir auch berueksichtigen ob der wert null ist.
                        string tmp = null;
                        if (presetSetting.Value != null)
                        {
                            tmp = presetSetting.Value.ToString();
                        }
                        // Unlike the other types, a string setting is created even when Value is
                        // null, carrying a null string.
                        setting = Factory.CreateSetting<string>(presetSetting.Name, tmp);
                        break;

                    case PropertyTypes.Integer:
                        if (presetSetting.Value is int)
                        {
                            setting = Factory.CreateSetting<int>(presetSetting.Name, ((int)presetSetting.Value));
                        }

                        break;

                    case PropertyTypes.Double:
                        if (presetSetting.Value is double)
                        {
                            setting = Factory.CreateSetting<double>(presetSetting.Name, (double)presetSetting.Value);
                        }

                        break;
                }
            }

            return setting;
        }

        /// <summary>
        /// Extracts the settings from a preset.
        /// </summary>
        /// <param name="preset">The preset with the user defined values. May be null.</param>
        /// <returns>The list of settings the preset contains</returns>
        protected virtual List<Setting> GetSettingsFromPreset(RootPreset preset)
        {
            // The list is empty, never null, for a null preset; the Settings property of
            // RootPreset yields a fresh list on each read.
            List<Setting> ret = new List<Setting>();
            if (preset != null)
            {
                foreach (PresetSetting presetSetting in preset.Settings)
                {
                    Setting setting = ConvertToSetting(presetSetting);
                    if (setting != null)
                    {
                        ret.Add(setting);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Evaluates the user accounts from the presets.
        /// </summary>
        /// <param name="preset">The preset with the user defined values. May be null.</param>
        /// <param name="applicationName">Name of the application.</param>
        /// <param name="contextName">Name of the context.</param>
        /// <param name="baseSettings">The settings from the base preset settings. May be null</param>
        /// <returns>A user account collection for the preset user groups and their logins.</returns>
        protected virtual UserAccountData[] EvaluatePreset(Preset preset, string applicationName, string contextName, List<Setting> baseSettings)
        {
            // Layers the base settings under the preset's own, then lets each related user group
            // add its layer and produce one account per login. After that, the application and
            // context names are stamped on as the top layer. Returns null when the preset yields
            // no accounts.
            if (preset != null)
            {
                List<UserAccountData> ret = new List<UserAccountData>();
                List<Setting> pSettings = GetSettingsFromPreset(preset);

                List<Setting> higherSettings = new List<Setting>();
                // The preset's settings replace base settings of the same name; since
                // PresetSetting.Name returns the key name when a key is defined, settings with the
                // same key override each other.
                higherSettings.AddRange(MergeSettings(baseSettings, pSettings));

                foreach (UserGroup userGroup in RelatedUserGroups(preset))
                {
                    UserAccountData[] tmp = EvaluateUserGroup(userGroup, preset, higherSettings);
                    if (tmp != null)
                    {
                        ret.AddRange(tmp);
                    }
                }


                if (ret.Count > 0)
                {
                    List<Setting> pairSettings = new List<Setting>();
                    // These two settings are built directly as SettingValue<string> rather than
                    // through Factory, so a custom factory does not change them.
                    pairSettings.Add(new SettingValue<string>() { Name = PresetKeys.CYVIVEXApplicationName.ToString(), Value = applicationName });
                    pairSettings.Add(new SettingValue<string>() { Name = PresetKeys.CYVIVEXContextName.ToString(), Value = contextName });


                    foreach (UserAccountData account in ret)
                    {
                        // The pair is the highest layer, so it replaces any same-named setting
                        // coming from base, preset or group.
                        account.SettingConfiguration.Settings =  MergeSettings(account.SettingConfiguration.Settings, pairSettings).ToArray();
                    }

                    return ret.ToArray();
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an empty list when the preset is null or the preset-user-group relationship is
        /// missing; related objects that are not UserGroup are filtered out.
        /// </summary>
        private List<UserGroup> RelatedUserGroups(Preset preset)
        {
            List<UserGroup> ret = new List<UserGroup>();
            Relationship groupRelation;
            if (preset != null && TryGetSystemRelationship(SystemObjects.RELATION_PRESET_USERGROUP, out groupRelation))
            {
                // UserGroup kann bzw muss nicht notwendiger weise aus dem evaluierten Preset referenziert werden.
                CYVIVEXClassList<RelationalObject> userGroups = preset.RelatesTo(groupRelation);
                if (userGroups != null)
                {
                    ret.AddRange(userGroups.OfType<UserGroup>());
                }
            }

            return ret;
        }

        /// <summary>
        /// Evaluates the account data based on a user group and the related logins.
        /// </summary>
        /// <param name="userGroup">The user group with the logins.</param>
        /// <param name="preset">The preset with the runtime settings.</param>
        /// <param name="baseSettings">The setting from the base preset settings. May be null.</param>
        /// <returns>A collection of account data. One for each login.</returns>
        protected virtual UserAccountData[] EvaluateUserGroup(UserGroup userGroup, Preset preset, List<Setting> baseSettings)
        {
            // Returns an empty array, never null, including when the relationship is missing.
            List<UserAccountData> ret = new List<UserAccountData>();

            Relationship groupRelation;
            if (TryGetSystemRelationship(SystemObjects.RELATION_PRESET_USERGROUP, out groupRelation))
            {
                List<Setting> groupSettings = new List<Setting>();
                // Group-specific settings hang off the relation data between this preset and this
                // group, so the same group can have different settings under different presets.
                RelationData rData = preset.GetRelationDataObject(groupRelation, userGroup);
                if (rData != null)
                {
                    // Only objects of the user-preset-setting metaclass count here, not plain
                    // preset settings.
                    MetaClass presetSettingMC = Environment.GetSystemMetaClass(SystemObjects.USER_PRESET_SETTING);
                    if (presetSettingMC != null)
                    {
                        foreach (BaseClass bClass in rData.ReferencedByObjects(presetSettingMC))
                        {
                            if (bClass is PresetSetting)
                            {
                                Setting setting = ConvertToSetting((PresetSetting)bClass);
                                if (setting != null)
                                {
                                    groupSettings.Add(setting);
                                }
                            }
                        }
                    }

                }

                List<Setting> higherSettings = new List<Setting>();
                // baseSettings here already holds the base and preset layers from EvaluatePreset,
                // so group settings become the third layer.
                higherSettings.AddRange(MergeSettings(baseSettings, groupSettings));

                // One account per login from AllLogins; logins rejected by CreateUserAccountData
                // are skipped.
                foreach (Login login in userGroup.AllLogins())
                {
                    UserAccountData account = CreateUserAccountData(login, userGroup, preset, higherSettings);
                    if (account != null)
                    {
                        ret.Add(account);
                    }
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Creates the user account data from the objects in the context.
        /// </summary>
        /// <param name="login">The login.</param>
        /// <param name="userGroup">The <see cref="UserGroup"/>.</param>
        /// <param name="preset">The <see cref="Preset"/>.</param>
        /// <param name="settings">The eventual merged settings.</param>
        /// <returns>
        /// The user account.
        /// </returns>
        protected virtual UserAccountData CreateUserAccountData(Login login, UserGroup userGroup, Preset preset, List<Setting> settings)
        {
            // Returns null unless login, group and preset are present and the login name is
            // non-empty.
            UserAccountData ret = null;
            if (login != null && userGroup != null && preset != null && !string.IsNullOrEmpty(login.LOGINNAME))
            {
                ret = Factory.CreateUserAccountData(login.LOGINNAME);
                if (ret != null)
                {
                    // Example: a preset restriction with a group restriction of Undefined keeps
                    // the preset's level; any other group value replaces it.
                    ret.SettingRestrictionLevel = (int)preset.Restriction;
                    if (userGroup.Restriction != PresetRestrictionLevel.Undefined)
                    {
                        // die Einschraenkung der User Group ueberschreibt die des Presets.
                        ret.SettingRestrictionLevel = (int)userGroup.Restriction;
                    }

                    // Every account's configuration is named "default" and holds the fully merged
                    // setting list; if the factory returns null here, the account has no
                    // SettingConfiguration.
                    ret.SettingConfiguration = Factory.CreatePreset();
                    if (ret.SettingConfiguration != null)
                    {
                        ret.SettingConfiguration.Name = "default";
                        ret.SettingConfiguration.Settings = settings.ToArray();
                    }


                    //UserAccountData.SharedPresets have all SharedPreset settings of UserGroup
                    ret.SharedPresets = EvaluateSharedPresets(userGroup);
                }
            }


            return ret;
        }

        /// <summary>
        /// Evaluates the shared presets of a user group. Since shared presets are shareable between user groups, they are retrieved via their
        /// relation to the user group.
        /// </summary>
        /// <param name="userGroup">The <see cref="UserGroup"/> account.</param>
        /// <returns>
        /// The bc object collection. Represents the SharedPresets configuration.
        /// </returns>
        protected virtual PreSet[] EvaluateSharedPresets(UserGroup userGroup)
        {
            return EvaluateSharedPresets(userGroup, false);
        }

        /// <summary>
        /// Evaluates the global shared presets of application.
        /// </summary>
        /// <returns>
        /// The bc object collection. Represents the SharedPresets configuration.
        /// </returns>
        protected virtual PreSet[] EvaluateGlobalSharedPresets()
        {
            return EvaluateSharedPresets(null, true);
        }

        /// <summary>
        /// With a user group, takes that group's shared presets and keeps only those whose GLOBAL
        /// equals global, so per-group calls drop global ones. Without a group, queries all shared
        /// presets with GLOBAL true. Returns null, not an empty array, when nothing matches.
        /// </summary>
        private PreSet[] EvaluateSharedPresets(UserGroup userGroup, bool global)
        {
            List<PreSet> ret = new List<PreSet>();
            List<SharedPreset> sPresets = new List<SharedPreset>();

            if (userGroup != null)
            {
                sPresets.AddRange(userGroup.SharedPresets());
            }
            else
            {
                string global_key;
                if (Environment.TryGetSystemString(SystemStrings.GLOBAL, out global_key))
                {
                    Query q = Query.CreateTemporaryInstance(Environment, SharedPreset.SystemMetaClass(Environment));
                    // The GLOBAL filter applied again in the loop below also holds for this query,
                    // so only global shared presets pass.
                    q.AddSearchCriterion<bool>(global_key, -1, true, QuerySearchItemOperator.Equals, true);

                    sPresets.AddRange(q.Evaluate().OfType<SharedPreset>());
                }
            }

            foreach (SharedPreset sPreset in sPresets)
            {
                // A null group with global false, or a group with global true, would select
                // nothing here.
                if (sPreset.GLOBAL == global)
                {
                    PreSet pSettings = Factory.CreatePreset();
                    if (pSettings != null)
                    {
                        pSettings.Name = sPreset.Name;
                        pSettings.Settings = GetSettingsFromPreset(sPreset).ToArray();
                        ret.Add(pSettings);
                    }
                }
            }

            if (ret.Count > 0)
            {
                return ret.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Both inputs may be null. A base entry whose name is already present is ignored, so the
        /// first one wins; a higher entry replaces an existing one, so the last one wins. Example:
        /// base {A=1,B=2} and higher {B=3,C=4} give {A=1,B=3,C=4}. A setting with a null Name would
        /// throw from the dictionary.
        /// </summary>
        protected static IEnumerable<Setting> MergeSettings(IEnumerable<Setting> baseSettings, IEnumerable<Setting> higherSettings)
        {
            Dictionary<string, Setting> mergedSettings = new Dictionary<string, Setting>();

            if (baseSettings != null)
            {
                foreach (Setting setting in baseSettings)
                {
                    if (!mergedSettings.ContainsKey(setting.Name))
                    {
                        mergedSettings.Add(setting.Name, setting);
                    }
                }
            }

            if (higherSettings != null)
            {
                foreach (Setting setting in higherSettings)
                {
                    if (mergedSettings.ContainsKey(setting.Name))
                    {
                        // Remove followed by Add gives the same result as assigning through the
                        // indexer: the higher setting replaces the earlier one.
                        mergedSettings.Remove(setting.Name);
                    }
                    mergedSettings.Add(setting.Name, setting);
                }
            }

            // Returns the live Values collection of a local dictionary; callers copy it with
            // ToArray or AddRange.
            return mergedSettings.Values;
        }
        #endregion Private Methods
    }
}
