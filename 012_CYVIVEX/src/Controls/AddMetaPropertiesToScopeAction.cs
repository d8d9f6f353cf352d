/*
 * Handles dropping a MetaClass onto a MetaClassScope whose METACLASS value is that class, by
 * relating the class's properties to the scope through SYSREL_METAPROPERTIES. IsApplicable accepts
 * the drop when the source is not a SystemClassification and the scope's METACLASS matches.
 * IsFullfilled reports whether every non-signature property other than the tenant and namespace
 * ones is already in that relationship. Apply passes the work to the public static
 * AddMissingPropertiesToScope, which AddToContextAction also calls, and then saves the scope.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Controls
{
    /// <summary>
    /// This Action cannot be compiled into a extra DLL, since CYVIVEX Client has not access to ACM and ACM content classes
    /// </summary>
    public class AddMetaPropertiesToScopeAction : SystemUIAction
    {
        /// <summary>
        /// UIDs of the namespace and tenant MetaProperties, which are never added to a scope;
        /// AddMetaPropertiesToMetaProxyAction reads them from here as well.
        /// </summary>
        public static Guid NAMESPACE_MP_UID = new Guid("1ccf56a9-84b1-492b-a9f1-3e2c3fb15852");
        public static Guid TENANT_MP_UID = new Guid("9fd20463-cf4a-4b91-9db2-3faf4f453768");

        public override Guid ID
        {
            get
            {
                return new Guid("2EC24743-62ED-420C-A1FF-F0F634A35EF8");
            }
        }

        /// <summary>
        /// Apply checks neither the key, nor the SystemClassification case, nor the METACLASS
        /// match; it only needs both casts to succeed for properties to be added.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter dragSource;
            IUIActionParameter dropTarget;
            GetDragDropParameters(parameters, out dragSource, out dropTarget);
            if (dropTarget != null && dragSource != null)
            {
                var sourceMetaClass = dragSource.Parameter as MetaClass;
                var targetScope = dropTarget.Parameter as MetaClassScope;

                if (sourceMetaClass != null && targetScope != null)
                {
                    AddMissingPropertiesToScope(sourceMetaClass, targetScope);
                }
                // The scope is saved even when no properties were added. A drop target that is
                // not a MetaClassScope is not saved.
                if (targetScope != null)
                {
                    targetScope.Save();
                }
            }
        }

        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter dragSource;
            IUIActionParameter dropTarget;
            GetDragDropParameters(parameters, out dragSource, out dropTarget);

            if (dragSource != null
                && dropTarget != null
                && key == UIActionKey.DragAndDrop)
            {
                var sourceType = dragSource.Parameter as MetaClass;
                if (sourceType != null)
                {
                    var targetScope = dropTarget.Parameter as MetaClassScope;
                    MetaClass scopeMetaClass;

                    // A SystemClassification is refused even though it is a MetaClass, and the
                    // scope's METACLASS must compare equal with == to the dragged class.
                    if (targetScope != null
                        && !(dragSource.Parameter is SystemClassification)
                        && targetScope.TryGetValue<MetaClass>("METACLASS", out scopeMetaClass)
                        && scopeMetaClass == sourceType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter dragSource;
            IUIActionParameter dropTarget;
            GetDragDropParameters(parameters, out dragSource, out dropTarget);

            if (dragSource != null && dropTarget != null
                   && key == UIActionKey.DragAndDrop
                   && dragSource.Parameter is MetaClass
                   && dropTarget.Parameter is MetaClassScope
                   && !(dragSource.Parameter is SystemClassification))
            {
                var sourceType = dragSource.Parameter as MetaClass;
                var targetScope = dropTarget.Parameter as MetaClassScope;
                Relationship scopeProperties = null;
                // The check runs inside the loop over relations, so it uses the first relation
                // named SYSREL_METAPROPERTIES and returns during that same iteration. A scope
                // without that relation yields false.
                foreach (var item in targetScope.Relations)
                {
                    if (item.Name == "SYSREL_METAPROPERTIES")
                    {
                        scopeProperties = item;
                    }
                    if (scopeProperties != null)
                    {
                        foreach (var mp in sourceType.AllMetaProperties)
                        {
                            if (!mp.IsSignature
                                && mp.UID != TENANT_MP_UID
                                && mp.UID != NAMESPACE_MP_UID
                                && !targetScope.ExistsInRelationship(scopeProperties, mp))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }

            }
            return false;
        }


        protected override string GetDescription()
        {
            return "Scope missing MetaClass properties";
        }

        protected override string GetTitle()
        {
            return "Scope MetaClass";
        }


        /// <summary>
        /// Takes the last relation named SYSREL_METAPROPERTIES and adds nothing if the scope has
        /// none. Each missing eligible property gets a new relation whose data fields PRIORITY,
        /// LOCKSTATUS, ACMVISIBILITY, "ORDER Sort" and COMPARE_VALUE are all set to 0. The scope is
        /// not saved here; both callers save it afterwards.
        /// </summary>
        public static void AddMissingPropertiesToScope(MetaClass metaClass, MetaClassScope target)
        {
            Relationship scopeProperties = null;
            foreach (var item in target.Relations)
            {
                if (item.Name == "SYSREL_METAPROPERTIES")
                {
                    scopeProperties = item;
                }
            }

            if (scopeProperties != null)
            {
                foreach (var mp in metaClass.AllMetaProperties)
                {
                    if (!mp.IsSignature
                        && !target.ExistsInRelationship(scopeProperties, mp)
                        && mp.UID != TENANT_MP_UID
                        && mp.UID != NAMESPACE_MP_UID
                        )
                    {
                        target.AddRelation("SYSREL_METAPROPERTIES", mp);
                        // relData is used without a null check, so GetRelationDataObject must
                        // return data for the relation just added.
                        var relData = target.GetRelationDataObject("SYSREL_METAPROPERTIES", mp);
                        relData.TrySetValue<int>("PRIORITY", 0);
                        relData.TrySetValue<int>("LOCKSTATUS", 0);
                        relData.TrySetValue<int>("ACMVISIBILITY", 0);
                        relData.TrySetValue<int>("ORDER Sort", 0);
                        relData.TrySetValue<int>("COMPARE_VALUE", 0);
                    }
                }
            }
        }

    }
}
