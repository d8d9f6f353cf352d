/*
 * Handles dropping a MetaClass onto a MetaProxy whose TargetType is that same class, by linking
 * the proxy to one proxy property for each eligible property of the class. IsApplicable and
 * IsFullfilled walk the class's AllMetaProperties with the same filter: the property must not be a
 * signature, must not be the tenant or namespace property, and must have a type that
 * MetaProxyPropertyTypeRule accepts. For each property that passes, they look on the proxy for a
 * name with the "PX_" prefix. Both also require that the proxy-property MetaClass resolves in the
 * environment. Apply checks the TargetType match again and, for each non-signature property other
 * than the tenant and namespace ones, reuses a proxy property found by its derived UID or creates
 * and saves one. It then relates that proxy property through SYSREL_METAPROXY_PROPERTY with preset
 * relation data and saves the proxy.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;

namespace CYVIVEX.Controls
{
    internal class AddMetaPropertiesToMetaProxyAction : SystemUIAction
    {
        /// <summary>
        /// UID under which the data factory is asked for the MetaClass whose instances are proxy
        /// properties. When the factory returns null for it, neither IsApplicable nor IsFullfilled
        /// returns true, and SerachAndAddMetaProxyProperties adds nothing.
        /// </summary>
        public static Guid METAPROXYPROPERTY_UID = new Guid("1b1d1dfa-f765-497a-9f2e-6ee1aae724c7");

        /// <summary>
        /// Each get builds a new Guid from the same constant string, so the identifier stays the
        /// same across calls.
        /// </summary>
        public override Guid ID
        {
            get
            {
                return new Guid("3E2167ED-0250-46E4-90E3-B7646183809E");
            }
        }

        /// <summary>
        /// Properties are added only when the proxy's TargetType equals the dragged class, but the
        /// proxy is saved in either case once both parameters cast. A null parameter list, a
        /// missing drag or drop parameter, or a failed cast leaves everything untouched.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (parameters != null)
            {
                IUIActionParameter dragSource;
                IUIActionParameter dropTarget;
                GetDragDropParameters(parameters, out dragSource, out dropTarget);
                if (dropTarget != null && dragSource != null)
                {
                    var sourceMetaClass = dragSource.Parameter as MetaClass;
                    var targetMetaProxy = dropTarget.Parameter as MetaProxy;

                    if (sourceMetaClass != null && targetMetaProxy != null)
                    {
                        MetaClass targetMetaProxyMetaClass;
                        // The boolean result of TryGetValue is not checked; the equality test
                        // below alone decides whether properties are added.
                        targetMetaProxy.TryGetValue<MetaClass>("TargetType", out targetMetaProxyMetaClass);
                        if (targetMetaProxyMetaClass == sourceMetaClass)
                        {
                            SerachAndAddMetaProxyProperties(sourceMetaClass, targetMetaProxy);
                        }
                        targetMetaProxy.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one eligible property has no "PX_" counterpart on the proxy, so
        /// the action is offered only while at least one is missing. Example: for a class with
        /// properties A and B and a proxy already holding PX_A, A is passed over and B finds no
        /// PX_B, so the result is true. If PX_B is also present, the loop ends and false is
        /// returned.
        /// </summary>
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                IUIActionParameter dragSource;
                IUIActionParameter dropTarget;
                GetDragDropParameters(parameters, out dragSource, out dropTarget);

                if (dragSource != null
                    && dropTarget != null
                    && dragSource.Parameter != null
                    && dropTarget.Parameter != null
                    && dragSource.Parameter is MetaClass
                    && dropTarget.Parameter is MetaProxy)
                {
                    var sourceMetaClass = dragSource.Parameter as MetaClass;
                    var targetMetaProxy = dropTarget.Parameter as MetaProxy;
                    var targetMetaClass = GetTargetTypeOfMetaProxy(dropTarget);

                    // The drop is considered only when the proxy's TargetType equals the dragged
                    // class and the proxy-property MetaClass resolves.
                    if (targetMetaClass != null && sourceMetaClass != null && targetMetaProxy != null && targetMetaClass.Equals(sourceMetaClass)
                         && sourceMetaClass.Environment.CYVIVEXDataFactory().MetaClass(METAPROXYPROPERTY_UID) != null)
                    {
                        // only add meta properties that have a valid and meaningfull type
                        foreach (var mp in sourceMetaClass.AllMetaProperties)
                        {
                            // Signature properties and the tenant and namespace properties never
                            // get a proxy counterpart. Here their UIDs are read from
                            // SetMetaClassAndAddMetaPropertiesToScopeAction, while
                            // SerachAndAddMetaProxyProperties reads them from
                            // AddMetaPropertiesToScopeAction.
                            if (!mp.IsSignature
                                && mp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.TENANT_MP_UID
                                && mp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.NAMESPACE_MP_UID
                                )
                            {
                                if (MetaProxyPropertyTypeRule.IsValidType(mp.PropertyType))
                                {
                                    // check if action is applicable or all parameters are already available
                                    if (!targetMetaProxy.ContainsMetaPropertyWithName("PX_" + mp.Name.ToString()))
                                    {
                                        return true;
                                    }

                                }
                            }
                        }
                        return false;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Uses IsApplicable's filter but asks the opposite question. It returns false at the first
        /// eligible property whose "PX_" name ContainsMetaProxyPropertyWithName does not find, and
        /// true when every eligible property has one. It checks neither the key nor the proxy's
        /// TargetType, and a class with no eligible properties counts as fulfilled.
        /// </summary>
        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (parameters != null)
            {
                IUIActionParameter dragSource;
                IUIActionParameter dropTarget;
                GetDragDropParameters(parameters, out dragSource, out dropTarget);
                if (dropTarget != null && dragSource != null)
                {
                    var sourceMetaClass = dragSource.Parameter as MetaClass;
                    var targetMetaProxy = dropTarget.Parameter as MetaProxy;

                    if (sourceMetaClass != null && targetMetaProxy != null
                        && sourceMetaClass.Environment.CYVIVEXDataFactory().MetaClass(METAPROXYPROPERTY_UID) != null)
                    {
                        // only add meta properties that have a valid and meaningfull type
                        foreach (var mp in sourceMetaClass.AllMetaProperties)
                        {
                            if (!mp.IsSignature
                            && mp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.TENANT_MP_UID
                            && mp.UID != SetMetaClassAndAddMetaPropertiesToScopeAction.NAMESPACE_MP_UID
                            )
                            {
                                if (MetaProxyPropertyTypeRule.IsValidType(mp.PropertyType))
                                {
                                    // check if action is applicable or all parameters are already available
                                    if (!targetMetaProxy.ContainsMetaProxyPropertyWithName("PX_" + mp.Name.ToString(), false))
                                    {
                                        return false;
                                    }

                                }
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        protected override string GetTitle()
        {
            return "Target MetaClass";
        }

        protected override string GetDescription()
        {
            return "Set missing MetaClass properties as Meta Proxy Target";
        }

        /// <summary>
        /// Search a create MetaProxyProperties for the given MetaClass
        /// </summary>
        /// <param name="metaClass"></param>
        /// <param name="target"></param>
        private void SerachAndAddMetaProxyProperties(MetaClass metaClass, MetaProxy target)
        {
            // Resolving the proxy-property MetaClass first means nothing is created or linked when
            // the environment lacks it.
            MetaClass metaProxyPropertyMetaClass = metaClass.Environment.CYVIVEXDataFactory().MetaClass(METAPROXYPROPERTY_UID);
            if (metaProxyPropertyMetaClass != null)
            {
                foreach (var mp in metaClass.AllMetaProperties)
                {
                    // This filter does not consult MetaProxyPropertyTypeRule. A property is still
                    // linked if a proxy property with its derived UID already exists; otherwise
                    // CreateNewMetaProxyProperty returns null for an unsupported type and the
                    // property is passed over. Relations the proxy already holds are not checked
                    // here.
                    if (!mp.IsSignature
                       && mp.UID != AddMetaPropertiesToScopeAction.TENANT_MP_UID
                       && mp.UID != AddMetaPropertiesToScopeAction.NAMESPACE_MP_UID)
                    {
                        // check if MetaProxyProperty exists
                        MetaProxyProperty existingMetaProxyProperty = FindExistingMetaProxyProperty(metaProxyPropertyMetaClass, mp);

                        // if no existing one was found, create a new one
                        if (existingMetaProxyProperty == null)
                        {
                            MetaProxyProperty newProp = CreateNewMetaProxyProperty(metaProxyPropertyMetaClass, mp);
                            if (newProp != null)
                            {
                                // add MetaProxyProperty to target
                                AddMetaProxyProperty(target, newProp, mp);
                            }
                        }
                        else
                        {
                            // add MetaProxyProperty to target
                            AddMetaProxyProperty(target, existingMetaProxyProperty, mp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create a new MetaProxyProperty according to the given parameters
        /// </summary>
        /// <param name="metaProxyPropertyMetaClass"></param>
        /// <param name="mp"></param>
        /// <returns> returns a new MetaProxyProperty </returns>
        private MetaProxyProperty CreateNewMetaProxyProperty(MetaClass metaProxyPropertyMetaClass, MetaProperty mp)
        {
            // Returns null for types MetaProxyPropertyTypeRule rejects, and also when
            // CreateNewInstance yields null.
            if (MetaProxyPropertyTypeRule.IsValidType(mp.PropertyType))
            {
                MetaProxyProperty newProp = (MetaProxyProperty)metaProxyPropertyMetaClass.CreateNewInstance();
                if (newProp != null)
                {
                    // The "PX_" prefix is the name IsApplicable and IsFullfilled look for on the
                    // proxy.
                    newProp.Name = "PX_" + mp.Name;
                    newProp.PropertyType = mp.PropertyType;
                    newProp.TrySetValue<int>("STRLEN", mp.StringLen);
                    // The UID is derived from name, type and string length, so any two properties
                    // that agree on all three map to the same proxy property.
                    // FindExistingMetaProxyProperty recomputes this value to find it again.
                    Guid uid = ValueCompareUtility.Int2Guid(ValueCompareUtility.GetHashCode(new object[] { mp.Name, mp.PropertyType, mp.StringLen }));
                    newProp.SetUID(uid);
                    newProp.Save();
                    return newProp;
                }
            }
            return null;
        }


        /// <summary>
        /// Find an existing MetaProxyProperty for the given parameters is available
        /// </summary>
        /// <param name="metaProxyPropertyMetaClass"></param>
        /// <param name="mp"></param>
        /// <returns></returns>
        private MetaProxyProperty FindExistingMetaProxyProperty(MetaClass metaProxyPropertyMetaClass, MetaProperty mp)
        {
            // Scans every instance of the proxy-property MetaClass and returns the first whose UID
            // equals the value CreateNewMetaProxyProperty would derive for this property, or null
            // if none matches. The hash is recomputed for each instance compared.
            MetaProxyProperty existingMetaProzyProperty = metaProxyPropertyMetaClass.Instances().OfType<MetaProxyProperty>().FirstOrDefault(mprop =>
            mprop.UID == ValueCompareUtility.Int2Guid(ValueCompareUtility.GetHashCode(new object[] { mp.Name, mp.PropertyType, mp.StringLen })));
            return existingMetaProzyProperty;
        }


        /// <summary>
        /// Add a MetaProxyProperty to the given MetaProxy Target
        /// </summary>
        /// <param name="target"></param>
        /// <param name="prop"></param>
        /// <param name="mp"></param>
        private void AddMetaProxyProperty(MetaProxy target, MetaProxyProperty prop, MetaProperty mp)
        {
            target.AddRelation("SYSREL_METAPROXY_PROPERTY", prop);
            // The relation data is fetched after AddRelation, using the same relation name and
            // object. When it comes back null, the relation stays without the four values below.
            RelationData relationData = target.GetRelationDataObject("SYSREL_METAPROXY_PROPERTY", prop);
            if (relationData != null)
            {
                relationData.TrySetValue<int>("TARGET_PROPERTYINDEX", -1);
                relationData.TrySetValue<int>("UPDATE_TYPE", 1);
                relationData.TrySetValue<bool>("EXTERNAL_PX", false);
                // TARGET_PROPERTYNAME receives the source MetaProperty object itself, not its name
                // string.
                relationData.TrySetValue<MetaProperty>("TARGET_PROPERTYNAME", mp);
            }
        }

        /// <summary>
        /// Returns the MetaClass the given MetaProxy represents
        /// </summary>
        /// <param name="dropTarget">The target of the drag and drop</param>
        /// <returns>MetaClass</returns>
        private MetaClass GetTargetTypeOfMetaProxy(IUIActionParameter dropTarget)
        {
            // Assumes dropTarget.Parameter is a MetaProxy, which IsApplicable verifies before
            // calling. The result of TryGetValue is ignored, and type is returned as the out
            // parameter leaves it.
            MetaClass type;
            (dropTarget.Parameter as MetaProxy).TryGetValue<MetaClass>("TargetType", out type);
            return type;
        }

    }
}
