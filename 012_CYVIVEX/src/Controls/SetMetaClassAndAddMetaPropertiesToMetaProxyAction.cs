/*
 * Handles a drag of a meta class onto a meta proxy. An empty proxy takes the meta class as its
 * TargetType, and each ordinary property of the meta class is linked to the proxy as a proxy
 * property named PX_ plus the property name. IsApplicable offers the action only while the proxy
 * has no TargetType. IsFullfilled checks that the TargetType is the dragged meta class and that
 * every property except signature, tenant and namespace ones has its PX_ counterpart. Each proxy
 * property gets a UID derived from the property's name, type and string length, so a later drag
 * with an equal triple finds and reuses it instead of creating another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;

namespace CYVIVEX.Controls
{
    class SetMetaClassAndAddMetaPropertiesToMetaProxyAction : SystemUIAction
    {
        #region Public Properties

        /// <summary>
        /// Identifies the meta class whose instances are proxy properties; if the data factory
        /// cannot resolve it, no properties are added and IsFullfilled stays false.
        /// </summary>
        public static Guid METAPROXYPROPERTY_UID = new Guid("1b1d1dfa-f765-497a-9f2e-6ee1aae724c7");

        public override Guid ID
        {
            get
            {
                return new Guid("46464F2F-274C-40DC-9978-852FB3DDF1B9");
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (parameters != null)
            {
                GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

                if (dDropTarget != null && dDragSource != null)
                {
                    var source = dDragSource.Parameter as MetaClass;
                    var target = dDropTarget.Parameter as MetaProxy;
                    if (source != null && target != null)
                    {
                        // A failed read leaves targetType null, which is handled the same as an
                        // empty proxy.
                        target.TryGetValue("TargetType", out MetaClass targetType);

                        //set target type on empty meta proxies
                        if (targetType == null)
                        {
                            target.TrySetValue("TargetType", source);
                            targetType = source;
                        }

                        //check if change to different target type
                        if (source == targetType)
                            SerachAndAddMetaProxyProperties(source, target);
                        target.Save();
                    }
                }
            }
        }

        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

                if (dDragSource != null && dDropTarget != null)
                {
                    if (dDragSource.Parameter != null && dDropTarget.Parameter != null
                        && dDragSource.Parameter is MetaClass && dDropTarget.Parameter is MetaProxy)
                    {
                        // Only proxies without a TargetType qualify, so once Apply has set it the
                        // action is no longer offered for that proxy.
                        return this.GetTargetTypeOfMetaProxy(dDropTarget) == null;
                    }
                }
            }
            return false;
        }

        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (parameters != null)
            {
                GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

                if (dDropTarget != null && dDragSource != null)
                {
                    var source = dDragSource.Parameter as MetaClass;
                    var target = dDropTarget.Parameter as MetaProxy;
                    if (source != null && target != null)
                    {
                        if (GetTargetTypeOfMetaProxy(dDropTarget) == source)
                        {
                            var metaProxyPrpoertyMetaClass = source.Environment.CYVIVEXDataFactory().MetaClass(METAPROXYPROPERTY_UID);

                            if (metaProxyPrpoertyMetaClass != null)
                            {
                                // Uses the same skip rules as SerachAndAddMetaProxyProperties. A
                                // property whose type MetaProxyPropertyTypeRule rejects gets no
                                // new proxy property, so unless one with its UID already exists,
                                // this keeps returning false.
                                foreach (var mProp in source.AllMetaProperties)
                                {
                                    //break if not all properties already exist as proxies
                                    if (!mProp.IsSignature
                                        && mProp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.TENANT_MP_UID
                                        && mProp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.NAMESPACE_MP_UID
                                        && !target.ContainsMetaProxyPropertyWithName("PX_" + mProp.Name))
                                        return false;
                                }
                                // An empty property list, or one holding only skipped properties,
                                // counts as fulfilled.
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override string GetTitle()
        {
            return "Fully Target MetaClass";
        }

        protected override string GetDescription()
        {
            return "Set MetaClass and its properties as Meta Proxy Target";
        }

        /// <summary>
        /// Tenant and namespace properties are recognised by the UIDs declared on the scope action,
        /// so both actions skip the same properties.
        /// </summary>
        private void SerachAndAddMetaProxyProperties(MetaClass metaClass, MetaProxy target)
        {
            MetaClass metaProxyPropertyMetaClass = metaClass.Environment.CYVIVEXDataFactory().MetaClass(METAPROXYPROPERTY_UID);

            if (metaProxyPropertyMetaClass != null)
            {
                foreach (MetaProperty mProp in metaClass.AllMetaProperties)
                {
                    if (!mProp.IsSignature
                        && mProp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.TENANT_MP_UID
                        && mProp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.NAMESPACE_MP_UID)
                    {
                        // Existing proxy properties are searched first, so one instance is linked
                        // to every proxy whose meta class has a property with the same name, type
                        // and string length.
                        var proxyProperty = this.FindExistingMetaProxyProperty(metaProxyPropertyMetaClass, mProp);
                        if (proxyProperty == null)
                        {
                            var newProxyProp = this.CreateNewMetaProxyProperty(metaProxyPropertyMetaClass, mProp);

                            if (newProxyProp != null)
                                this.AddMetaProxyProperty(target, newProxyProp, mProp);
                        }
                        else
                            this.AddMetaProxyProperty(target, proxyProperty, mProp);
                    }
                }
            }
        }

        /// <summary>
        /// Creates new MetaProxyProperty for the given MetaProperty and adds it to the repo
        /// </summary>
        private MetaProxyProperty CreateNewMetaProxyProperty(MetaClass metaProxyPropertyMetaClass, MetaProperty mp)
        {
            // Returns null for property types the rule rejects, and the caller then skips that
            // property.
            if (MetaProxyPropertyTypeRule.IsValidType(mp.PropertyType))
            {
                MetaProxyProperty newProxyProp = (MetaProxyProperty)metaProxyPropertyMetaClass.CreateNewInstance();

                if (newProxyProp != null)
                {
                    newProxyProp.Name = "PX_" + mp.Name;
                    newProxyProp.PropertyType = mp.PropertyType;
                    newProxyProp.TrySetValue("STRLEN", mp.StringLen);
                    // The UID is computed exactly as in FindExistingMetaProxyProperty; if the two
                    // drift apart, existing proxy properties are no longer found and duplicates
                    // are created.
                    newProxyProp.SetUID(ValueCompareUtility.Int2Guid(ValueCompareUtility.GetHashCode(mp.Name, mp.PropertyType, mp.StringLen)));

                    // The proxy property is saved here, while the relation added to the proxy
                    // later is left to the proxy's own Save in Apply.
                    newProxyProp.Save();

                    return newProxyProp;
                }
            }
            return null;
        }

        private MetaProxyProperty FindExistingMetaProxyProperty(MetaClass metaProxyPropertyMetaClass, MetaProperty mp)
        {
            // Scans every proxy property instance on each call, so linking n properties costs n
            // full scans.
            return metaProxyPropertyMetaClass.Instances().OfType<MetaProxyProperty>().FirstOrDefault(mprop => mprop.UID == ValueCompareUtility.Int2Guid(ValueCompareUtility.GetHashCode(mp.Name, mp.PropertyType, mp.StringLen)));
        }

        private void AddMetaProxyProperty(MetaProxy target, MetaProxyProperty prop, MetaProperty mp)
        {
            // The relation has to be added first, because its data object is looked up by relation
            // name and related object right afterwards.
            target.AddRelation("SYSREL_METAPROXY_PROPERTY", prop);
            var temp = target.GetRelationDataObject("SYSREL_METAPROXY_PROPERTY", prop);
            if (temp != null)
            {
                // Fills the relation's data with fixed values, the last one being the source meta
                // property itself.
                temp.TrySetValue("TARGET_PROPERTYINDEX", -1);
                temp.TrySetValue("UPDATE_TYPE", 1);
                temp.TrySetValue("EXTERNAL_PX", false);
                temp.TrySetValue("TARGET_PROPERTYNAME", mp);
            }
        }

        private MetaClass GetTargetTypeOfMetaProxy(IUIActionParameter dropTarget)
        {
            // Callers check that the drop target holds a meta proxy before calling; the cast
            // result is used without a null check.
            var target = dropTarget.Parameter as MetaProxy;
            target.TryGetValue("TargetType", out MetaClass targetType);
            return targetType;
        }

        #endregion Protected Methods
    }
}
