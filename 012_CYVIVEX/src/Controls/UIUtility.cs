/*
 * Builds and finds a meta class's default reference, and the meta property that points to it, with
 * names produced by name creator rules. When no rule is passed in, the private name helpers load a
 * default rule from the customized name-rule system object and hand it back through their ref
 * parameter. The Create methods make new instances and register a helper that listens to the meta
 * class's property changes. That helper regenerates the created object's name when the class's
 * name changes and copies the class's namespace when that changes. The Get methods compute the
 * name the rule yields now and query for an existing object with that name and target.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Controls
{
    public static class UIUtility
    {
        public const string STD_REF_DESCR = "=>";

        /// <summary>
        /// Looks up the customized name-rule system object and returns the rule linked under sysId;
        /// true only when that linked object is a NameCreatorRule, and rule stays null otherwise.
        /// </summary>
        public static bool TryGetDefaultNameRule(CYVIVEXEnvironment environment, SystemStrings sysId, out NameCreatorRule rule)
        {
            rule = null;

            if (environment.TryGetCustomizedSystemObject(SystemObjects.NAMERULE_OBJECT, out BaseClass sysNamerule))
            {
                BaseClass ruleBase = sysNamerule.GetLinkedObject(sysId);
                if (ruleBase is NameCreatorRule)
                {
                    rule = (NameCreatorRule)ruleBase;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Fills refName and refDescription from the rule for a reference to metaClass. A null rule
        /// is replaced by the default reference rule, and because it is a ref parameter the caller
        /// sees that loaded rule afterwards. Success requires a non-empty name; the description may
        /// be empty or null.
        /// </summary>
        private static bool GreateDefaultReferenceName(CYVIVEXEnvironment environment, MetaClass metaClass, ref NameCreatorRule refNameRule, out string refName, out string refDescription)
        {
            refName = null;
            refDescription = null;
            if (refNameRule == null && !UIUtility.TryGetDefaultNameRule(environment, SystemStrings.REF_REFERENCERULE, out refNameRule))
            {
                return false;
            }
            ActionParameter param = new CreateReferenceActionParameter
            {
                ReferenceSource = metaClass
            };

            refName = refNameRule.CreateNewName(param);
            refDescription = refNameRule.CreateNewDescription(param);

            return !String.IsNullOrEmpty(refName);
        }

        /// <summary>
        /// Same pattern for the name of a meta property pointing to reference, using the default
        /// meta-property rule when none is given; a null reference gives false.
        /// </summary>
        private static bool GreateDefaultReferencePropertyName(CYVIVEXEnvironment environment, Reference reference, ref NameCreatorRule nameRule, out string mpName, out string mpDescription)
        {
            mpName = null;
            mpDescription = null;
            if (reference != null)
            {
                if (nameRule == null && !UIUtility.TryGetDefaultNameRule(environment, SystemStrings.REF_METAPROPRULE, out nameRule))
                {
                    return false;
                }
                ActionParameter param = new CreateReferenceMetaPropertyActionParameter
                {
                    Reference = reference
                };

                mpName = nameRule.CreateNewName(param);
                mpDescription = nameRule.CreateNewDescription(param);

                return !String.IsNullOrEmpty(mpName);
            }
            return false;
        }

        /// <summary>
        /// Holds every rename helper created by the two Create methods; entries are added here and
        /// this class never removes them.
        /// </summary>
        private static List<Object> listeners = new List<Object>();

        /// <summary>
        /// Keeps a created object's name and namespace in step with a meta class; subclasses decide
        /// how the new name is produced.
        /// </summary>
        private abstract class MetaClassRenamedUitilityHelper<T> where T : BaseClass
        {
            protected T Target { get; set; }
            protected NameCreatorRule Rule { get; set; }

            public MetaClassRenamedUitilityHelper(MetaClass metaClass, T target, NameCreatorRule rule)
            {
                this.Target = target;
                this.Rule = rule;
                // The handler is attached only when both target and rule are set, so without a
                // rule the target never follows later changes.
                if (this.Target != null && this.Rule != null)
                {
                    metaClass.PropertyValueChanged += new BaseClass.PropertyValueChangedHandler(this.metaClass_PropertyValueChanged);
                }
            }

            private void metaClass_PropertyValueChanged(BaseClass sender, BaseProperty property, ValueChangedArgs e)
            {
                // Reacts only when the changed property's name equals the environment's system
                // name string. Deleted targets are left alone, and the name is written only when
                // Rename succeeds.
                if (sender.Environment.TryGetSystemString(SystemStrings.NAME, out string nameProp) && property.Name == nameProp)
                {
                    if (this.Target != null && !this.Target.IsDeleted)
                    {
                        if (this.Rename(sender.Environment, (MetaClass)sender, out string name, out string description))
                        {
                            this.Target.Name = name;
                        }
                    }
                }
                // The same variable is reused for the namespace property name; a namespace change
                // is copied straight from the sender without any rule.
                if (sender.Environment.TryGetSystemString(SystemStrings.NAMESPACE, out nameProp) && property.Name == nameProp)
                {
                    if (this.Target != null && !this.Target.IsDeleted)
                    {
                        this.Target.Namespace = sender.Namespace;
                    }
                }
            }

            protected abstract bool Rename(CYVIVEXEnvironment environment, MetaClass metaClass, out string name, out string description);
        }

        private class MetaClassRenamedReferenceHelper : MetaClassRenamedUitilityHelper<Reference>
        {
            public MetaClassRenamedReferenceHelper(MetaClass metaClass, Reference target, NameCreatorRule rule)
                : base(metaClass, target, rule)
            {
            }

            protected override bool Rename(CYVIVEXEnvironment environment, MetaClass metaClass, out string name, out string description)
            {
                // A ref argument cannot be a property, so the rule is copied into a local first;
                // the name is regenerated with the renamed class as reference source.
                NameCreatorRule rule = this.Rule;
                return UIUtility.GreateDefaultReferenceName(environment, metaClass, ref rule, out name, out description);
            }
        }

        private class MetaClassRenamedMetaPropertyHelper : MetaClassRenamedUitilityHelper<MetaProperty>
        {
            public MetaClassRenamedMetaPropertyHelper(MetaClass metaClass, MetaProperty target, NameCreatorRule rule)
                : base(metaClass, target, rule)
            {
            }

            protected override bool Rename(CYVIVEXEnvironment environment, MetaClass metaClass, out string name, out string description)
            {
                // Regenerates the property name from the target's MetaReference rather than from
                // the renamed class itself.
                NameCreatorRule rule = this.Rule;
                return UIUtility.GreateDefaultReferencePropertyName(environment, this.Target.MetaReference, ref rule, out name, out description);
            }
        }

        /// <summary>
        /// Returns null when metaClass or its environment is null, when no non-empty name can be
        /// produced, or when the customized reference system object is not a MetaClass.
        /// </summary>
        public static Reference CreateDefaultReferenceForMetaClass(MetaClass metaClass, NameCreatorRule referenceNameRule)
        {
            if (metaClass != null && metaClass.Environment != null)
            {
                CYVIVEXEnvironment environment = metaClass.Environment;

                // If referenceNameRule was null, this call replaces it with the default rule, and
                // that same rule is then handed to the rename helper below.
                if (GreateDefaultReferenceName(environment, metaClass, ref referenceNameRule, out string refName, out string refDescription) &&
                     environment.TryGetCustomizedSystemObject(SystemObjects.REFERENCE, out BaseClass refBase) && refBase is MetaClass)
                {
                    try
                    {
                        // A result that is null or not a Reference falls through, and the method
                        // returns null.
                        RelationalObject obj = ((MetaClass)refBase).CreateNewInstance(null, true);
                        if (obj != null && obj is Reference)
                        {
                            obj.Name = refName;
                            obj.Description = refDescription;
                            obj.Namespace = metaClass.Namespace;
                            ((Reference)obj).TargetMetaClass = metaClass;
                            // Registering the helper makes the reference's name follow later
                            // renames of metaClass, and its namespace follow namespace changes.
                            listeners.Add(new MetaClassRenamedReferenceHelper(metaClass, (Reference)obj, referenceNameRule));
                            return (Reference)obj;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception while creating or filling the instance is logged, and the
                        // method returns null.
                        CYVIVEXKernel.LogException(5101, null, e);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Requires a reference that already has a target meta class. The new meta property is
        /// typed MetaReference, points at reference and takes its namespace, and its helper listens
        /// to the target meta class rather than to the reference.
        /// </summary>
        public static MetaProperty CreateDefaultReferenceMetaPropertyForMetaClass(Reference reference, NameCreatorRule propertyNameRule)
        {
            if (reference != null && reference.TargetMetaClass != null && reference.Environment != null)
            {
                CYVIVEXEnvironment environment = reference.Environment;

                if (GreateDefaultReferencePropertyName(environment, reference, ref propertyNameRule, out string propName, out string propDescription) &&
                     environment.TryGetCustomizedSystemObject(SystemObjects.CUSTOM_METAPROPERTY, out BaseClass mpBase) && mpBase is MetaClass)
                {
                    try
                    {
                        BaseClass obj = ((MetaClass)mpBase).CreateNewInstance(null, true);
                        if (obj != null && obj is MetaProperty)
                        {
                            obj.Name = propName;
                            obj.Description = propDescription;
                            obj.Namespace = reference.Namespace;
                            ((MetaProperty)obj).PropertyType = PropertyTypes.MetaReference;
                            ((MetaProperty)obj).MetaReference = reference;
                            listeners.Add(new MetaClassRenamedMetaPropertyHelper(reference.TargetMetaClass, (MetaProperty)obj, propertyNameRule));
                            return (MetaProperty)obj;
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are logged and give a null result, as for the reference.
                        CYVIVEXKernel.LogException(5100, null, e);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds an existing default reference by recomputing the name the rule yields now. It then
        /// queries reference instances with that name whose target type equals metaClass.UID and
        /// returns the first Reference hit, so a reference is found only while its stored name
        /// still matches the rule's output.
        /// </summary>
        public static Reference GetDefaultReferenceForMetaClass(MetaClass metaClass, NameCreatorRule referenceNameRule)
        {
            if (metaClass != null && metaClass.Environment != null)
            {
                CYVIVEXEnvironment environment = metaClass.Environment;

                if (GreateDefaultReferenceName(environment, metaClass, ref referenceNameRule, out string refName, out string refDescription) &&
                     metaClass.Environment.TryGetCustomizedSystemObject(SystemObjects.REFERENCE, out BaseClass refClassBase) &&
                     refClassBase is MetaClass)
                {

                    Query query = Query.CreateTemporaryInstance(environment, (MetaClass)refClassBase);

                    // If either system property name is unknown, no query runs and null is
                    // returned.
                    if (environment.TryGetSystemString(SystemStrings.TARGETTYPE, out string targetTypePropName) &&
                        environment.TryGetSystemString(SystemStrings.NAME, out string namePropName))
                    {
                        query.AddSearchCriterion(namePropName, -1, refName, QuerySearchItemOperator.Equals);
                        query.AddSearchCriterion(targetTypePropName, -1, metaClass.UID, QuerySearchItemOperator.Equals);

                        foreach (BaseClass refBase in query.Evaluate())
                        {
                            if (refBase is Reference)
                            {
                                return (Reference)refBase;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Two-step lookup: first the default reference for metaClass, then a meta property whose
        /// name is the rule's current output and whose reference property equals that reference's
        /// UID; null if either step finds nothing.
        /// </summary>
        public static MetaProperty GetDefaultRefPropertyForMetaClass(MetaClass metaClass, NameCreatorRule referenceNameRule, NameCreatorRule propertyNameRule)
        {
            if (metaClass != null && metaClass.Environment != null)
            {
                CYVIVEXEnvironment environment = metaClass.Environment;

                Reference reference = UIUtility.GetDefaultReferenceForMetaClass(metaClass, referenceNameRule);

                if (reference != null && GreateDefaultReferencePropertyName(environment, reference, ref propertyNameRule, out string propName, out string propDescription) &&
                     environment.TryGetCustomizedSystemObject(SystemObjects.METAPROPERTY, out BaseClass mpBase) && mpBase is MetaClass)
                {
                    Query query = Query.CreateTemporaryInstance(environment, (MetaClass)mpBase);

                    if (environment.TryGetSystemString(SystemStrings.REFERENCE, out string refPropName) &&
                        environment.TryGetSystemString(SystemStrings.NAME, out string namePropName))
                    {
                        query.AddSearchCriterion(namePropName, -1, propName, QuerySearchItemOperator.Equals);
                        query.AddSearchCriterion(refPropName, -1, reference.UID, QuerySearchItemOperator.Equals);

                        foreach (BaseClass mpBase2 in query.Evaluate())
                        {
                            if (mpBase2 is MetaProperty)
                            {
                                return (MetaProperty)mpBase2;
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
