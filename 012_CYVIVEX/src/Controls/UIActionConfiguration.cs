/*
 * Decides which configured UI actions apply to an action key and a set of UI parameters, and
 * exposes the enabled workflows of a matching configuration as actions. UIActionConfigurations
 * scans every instance of the UI-action-configuration system meta class. It keeps one only when
 * its stored key matches, IsDefinedFor accepts the parameters and ActiveWorkflows returns at least
 * one entry. IsDefinedFor reads criteria from the data on the parameter relation, drops
 * user-parameter criteria, and checks each remaining criterion against the parameter with the same
 * key. ActiveWorkflows reads the enabled and admin-rights flags from the data on the workflow
 * relation and wraps each admitted workflow in a UIWorkflowConfig.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Controls
{
    public class UIActionConfiguration : ContentClass, IUIActionProvider
    {
        private const int USERDEFINED_PARAM_KEY_INDICATOR = 1000;

        /// <summary>
        /// Returns null for a null environment; otherwise the environment's registered meta class
        /// for UI action configurations, whose instances UIActionConfigurations enumerates.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.UI_ACTION_CONFIGURATION);
            }
            return null;
        }

        public static CYVIVEXClassList<UIActionConfiguration> UIActionConfigurations(CYVIVEXEnvironment environment, UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            CYVIVEXClassList<UIActionConfiguration> result = new CYVIVEXClassList<UIActionConfiguration>();
            MetaClass mc = SystemMetaClass(environment);

            if (mc != null)
            {
                foreach (RelationalObject relobj in mc.Instances())
                {
                    // Instances that are not UIActionConfiguration objects are skipped.
                    if (relobj is UIActionConfiguration)
                    {
                        UIActionConfiguration configActions = (UIActionConfiguration)relobj;

                        // The && short-circuits, so IsDefinedFor runs only for a matching key.
                        // Because IsDefinedFor returns false for null parameters, a null parameter
                        // list always yields an empty result.
                        if (configActions.ActionKey.Equals(key) && configActions.IsDefinedFor(parameters))
                        {
                            // A configuration whose workflows are all disabled, or all need admin
                            // rights the current login lacks, has no active workflows and is left
                            // out.
                            List<IUIWorkflowConfiguration> workflows = configActions.ActiveWorkflows();
                            if (workflows != null && workflows.Count > 0)
                            {
                                result.Add(configActions);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the stored integer into the enum; a stored number that is not a member of
        /// UIActionKey comes back as UIActionKey.undefined instead of an out-of-range cast. The
        /// setter stores the enum's integer through ACTION_KEY.
        /// </summary>
        public virtual UIActionKey ActionKey { 
            get 
            {
                int val = this.ACTION_KEY;
                if(Enum.IsDefined(typeof(UIActionKey), val))
                {
                    return (UIActionKey)val;
                }
                return UIActionKey.undefined;
            }
            set
            {
                this.ACTION_KEY = (int)value;
            }
        }

        /// <summary>
        /// Raw integer behind ActionKey; reads 0 when the property is absent or not readable as an
        /// int, and the setter ignores whether the write succeeded.
        /// </summary>
        public virtual int ACTION_KEY
        {
            get
            {
                if (this.TryGetPropertyValue<int>(SystemStrings.ACTION_KEY, out int val))
                {
                    return val;
                }
                return 0;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.ACTION_KEY, value);
            }
        }

        /// <summary>
        /// Looks the relation up in the environment on each call; false means the environment
        /// defines no such system relation, and callers then see no workflows.
        /// </summary>
        bool TryGetWorkflowRelation(out Relationship wfRelation)
        {
            wfRelation = Environment.GetSystemRelation(SystemObjects.RELATION_UIACTION_WORKFLOW);
            return wfRelation != null;
        }

        /// <summary>
        /// Same lookup for the parameter relation; when it is missing, InternalGetAllCriteria
        /// returns an empty list and every parameter set passes IsDefinedFor.
        /// </summary>
        bool TryGetParamRelation(out Relationship paramRelation)
        {
            paramRelation = Environment.GetSystemRelation(SystemObjects.RELATION_UIACTION_PARAMETER);
            return paramRelation != null;
        }

        /// <summary>
        /// Builds one criterion per related MetaClass whose relation data holds a PARAMETER_KEY
        /// that is a defined ParameterKey. Related objects that are not meta classes, or whose key
        /// is missing or unknown, are dropped silently.
        /// </summary>
        protected virtual List<IUIActionCriterion> InternalGetAllCriteria()
        {
            List<IUIActionCriterion> result = new List<IUIActionCriterion>();
            Relationship paramRelation = null;
            if (this.TryGetParamRelation(out paramRelation))
            {
                foreach (RelationalObject relobj in RelatesTo(paramRelation))
                {
                    if (relobj is MetaClass)
                    {
                        RelationData param = this.GetRelationDataObject(paramRelation, relobj);
                        if (param != null && param.TryGetValue(SystemStrings.PARAMETER_KEY, out int key) && Enum.IsDefined(typeof(ParameterKey), key))
                        {
                            ActionCriterion criterion = new ActionCriterion
                            {
                                Key = (ParameterKey)key,
                                CriterionObject = (MetaClass)relobj
                            };
                            // The evaluation type is copied only when EVALUATION_TYPE is present
                            // and defined; otherwise the criterion keeps ActionCriterion's
                            // default.
                            if(param.TryGetValue(SystemStrings.EVALUATION_TYPE, out int evalType) && Enum.IsDefined(typeof(ParameterEvaluationType), evalType))
                            {
                                criterion.EvaluationType = (ParameterEvaluationType)evalType;
                            }
                            result.Add(criterion);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Removes criteria marked UserParameter, so IsDefinedFor never checks them against the
        /// supplied parameters.
        /// </summary>
        protected virtual List<IUIActionCriterion> InternalGetEvalCriteria()
        {
            List<IUIActionCriterion> result = new List<IUIActionCriterion>();
            foreach (IUIActionCriterion criterion in this.InternalGetAllCriteria())
            {
                if (criterion.EvaluationType != ParameterEvaluationType.UserParameter)
                {
                    result.Add(criterion);
                }
            }
            return result;
        }

        /// <summary>
        /// Type-level check: the parameter must itself be a MetaClass that IsDerivateOf the
        /// criterion class; null on either side gives false.
        /// </summary>
        private static bool CheckMetaClassCriterion(MetaClass mClass, object parameter)
        {
            return mClass != null && parameter != null && parameter is MetaClass && ((MetaClass)parameter).IsDerivateOf(mClass);
        }

        /// <summary>
        /// Instance-level check: the parameter must be a BaseClass whose own MetaClass derives from
        /// the criterion class; an object without a meta class gives false.
        /// </summary>
        private static bool CheckInstanceCriterion(MetaClass mClass, object parameter)
        {
            if (mClass != null && parameter != null && parameter is BaseClass)
            {
                BaseClass obj = (BaseClass)parameter;
                if (obj.MetaClass != null)
                {
                    return obj.MetaClass.IsDerivateOf(mClass);
                }
            }
            return false;
        }

        /// <summary>
        /// Lists the keys for which a missing parameter makes a criterion fail.
        /// </summary>
        private bool IsObligatoryParamKey(ParameterKey key)
        {
            switch (key)
            {
                case ParameterKey.DropTarget:
                case ParameterKey.DragSource:
                case ParameterKey.ClickTarget:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tests one criterion against the parameters indexed by key; a null dictionary or
        /// ParameterKey.Undefined fails.
        /// </summary>
        protected virtual bool SysParameterFullFilled(IUIActionCriterion criterion, Dictionary<ParameterKey, IUIActionParameter> paramsToCheck)
        {
            if (paramsToCheck != null)
            {
                switch (criterion.Key)
                {
                    case ParameterKey.Undefined:
                        return false;
                    // A combined drag-and-drop criterion is split into a DragSource and a
                    // DropTarget criterion with the same class and evaluation type, and both must
                    // pass. For example, with a DragSource parameter present but no DropTarget,
                    // the second recursive call returns false, and so does the whole criterion.
                    case ParameterKey.DragDropSource:
                        IUIActionCriterion dragCriterion = new ActionCriterion
                        {
                            Key = ParameterKey.DragSource,
                            CriterionObject = criterion.CriterionObject,
                            EvaluationType = criterion.EvaluationType
                        };
                        IUIActionCriterion dropCriterion = new ActionCriterion
                        {
                            Key = ParameterKey.DropTarget,
                            CriterionObject = criterion.CriterionObject,
                            EvaluationType = criterion.EvaluationType
                        };
                        return this.SysParameterFullFilled(dragCriterion, paramsToCheck) && this.SysParameterFullFilled(dropCriterion, paramsToCheck);
                    case ParameterKey.DropTarget:
                    case ParameterKey.DragSource:
                    case ParameterKey.ClickTarget:
                        // When a parameter for the key is present, the evaluation type picks the
                        // instance check or the meta-class check; any other evaluation type fails.
                        if (paramsToCheck.TryGetValue(criterion.Key, out IUIActionParameter param))
                        {
                            switch (criterion.EvaluationType)
                            {
                                case ParameterEvaluationType.EvalInstances:
                                    return CheckInstanceCriterion(criterion.CriterionObject, param.Parameter);
                                case ParameterEvaluationType.EvalMetaClasses:
                                    return CheckMetaClassCriterion(criterion.CriterionObject, param.Parameter);
                                default:
                                    return false;
                            }
                        }
                        else
                        {
                            // Only the three obligatory keys reach this branch, so a missing
                            // parameter here gives false.
                            return !this.IsObligatoryParamKey(criterion.Key);
                        }
                    // The special keys, and any key not listed above, are not checked and always
                    // pass.
                    case ParameterKey.Special1:
                    case ParameterKey.Special2:
                    case ParameterKey.Special3:
                    case ParameterKey.Special4:
                    case ParameterKey.Special5:
                        return true;
                    default:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when every evaluated criterion passes, which includes a configuration
        /// with no criteria at all; a null parameter sequence returns false.
        /// </summary>
        public virtual bool IsDefinedFor(IEnumerable<IUIActionParameter> uiParams)
        {
            if (uiParams != null)
            {
                Dictionary<ParameterKey, IUIActionParameter> dict = new Dictionary<ParameterKey, IUIActionParameter>();
                foreach (IUIActionParameter param in uiParams)
                {
                    // Dictionary.Add throws ArgumentException when two parameters share a key, so
                    // callers must pass at most one parameter per key.
                    dict.Add(param.Key, param);
                }

                foreach (IUIActionCriterion criterion in this.InternalGetEvalCriteria())
                {
                    if (!this.SysParameterFullFilled(criterion, dict))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Delegates to IsDefinedFor, so an override of IsDefinedFor also changes what this
        /// returns.
        /// </summary>
        [MethodCustomizing(true)]
        public virtual bool CustomIsDefinedFor(IEnumerable<IUIActionParameter> uiParams)
        {
            return this.IsDefinedFor(uiParams);
        }

        /// <summary>
        /// Collects the objects related through the workflow relation that are Workflow instances;
        /// empty when the relation is not defined.
        /// </summary>
        protected virtual CYVIVEXClassList<Workflow> Workflows()
        {
            CYVIVEXClassList<Workflow> result = new CYVIVEXClassList<Workflow>();
            if (this.TryGetWorkflowRelation(out Relationship wfRelation))
            {
                foreach (RelationalObject wfObj in this.RelatesTo(wfRelation))
                {
                    if (wfObj is Workflow)
                    {
                        result.Add((Workflow)wfObj);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Wraps each related workflow whose relation data has ENABLED set to true; missing data or
        /// a missing flag excludes the workflow.
        /// </summary>
        public virtual List<IUIWorkflowConfiguration> ActiveWorkflows()
        {
            List<IUIWorkflowConfiguration> wfConfigs = new List<IUIWorkflowConfiguration>();

            if (this.TryGetWorkflowRelation(out Relationship wfRelation))
            {
                foreach (Workflow wf in this.Workflows())
                {
                    RelationData data = this.GetRelationDataObject(wfRelation, wf);
                    if (data != null && data.TryGetValue(SystemStrings.ENABLED, out bool enabled) && enabled)
                    {
                        // A missing ADMINRIGHTS flag counts as false, meaning no admin rights are
                        // needed.
                        if (!data.TryGetValue(SystemStrings.ADMINRIGHTS, out bool rights))
                        {
                            rights = false;
                        }
                        // Workflows that need admin rights are admitted only when a current
                        // session with a login exists and that login has AdminRights. With no
                        // session or no login they are left out.
                        bool add = !rights;
                        if (!add && Environment.CurrentSession() != null && Environment.CurrentSession().Login != null)
                        {
                            add = Environment.CurrentSession().Login.AdminRights;
                        }

                        if(add)
                        {
                            UIWorkflowConfig config = new UIWorkflowConfig
                            {
                                Workflow = wf,
                                NeedsAdminRights = rights
                            };
                            // The NAME_RULE linked object is attached only when it is a
                            // ContentClass; otherwise NameRule stays null.
                            BaseClass ruleBase = data.GetLinkedObject(SystemStrings.NAME_RULE);
                            if (ruleBase != null && ruleBase is ContentClass)
                            {
                                config.NameRule = (ContentClass)ruleBase;
                            }
                            wfConfigs.Add(config);
                        }
                    }
                }
            }

            return wfConfigs;
        }

        /// <summary>
        /// Returns the active workflow configurations as this provider's actions; the list is empty
        /// when none are active.
        /// </summary>
        public virtual List<IUIAction> GetActions()
        {
            List<IUIAction> actions = new List<IUIAction>();

            List<IUIWorkflowConfiguration> wfConfigs = this.ActiveWorkflows();
            if (wfConfigs != null)
            {
                actions.AddRange(wfConfigs);
            }

            return actions;
        }
    }
}
