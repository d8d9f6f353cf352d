using System;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;

namespace CYVIVEX.SmartModelling.Common
{
    public static partial class CommonAccess
    {
        /// <summary>
        /// Makes smart models: new ones from their values (with a fresh or given UBIKID) and ones
        /// that stand for kernel objects (read from the object). A model made from values has its
        /// direct dependencies specified; one made from a UID and name only is a descriptor.
        /// </summary>
        public static class SmartModelFactory
        {
            private static T Init<T>(T model, Guid uid, string nameSpace, string name, string description) where T : SMObject
            {
                model.UBIKID = uid;
                model.Namespace = nameSpace;
                model.Name = name;
                model.Description = description;
                model.AreDirectDependenciesSpecified = true;
                return model;
            }

            private static T FromKernel<T>(T model, BaseClass kernelObject) where T : SMObject
            {
                return Init(model, kernelObject.UID, kernelObject.Namespace, kernelObject.Name, kernelObject.Description);
            }

            /// <summary>
            /// An empty meta class model (e.g. to ask what kind of document a meta class opens in).
            /// </summary>
            public static SMMetaClass CreateMetaClassSmartModel()
            {
                return new SMMetaClass();
            }

            /// <summary>
            /// A meta class model; with no parent given the model is a descriptor of the class.
            /// </summary>
            public static SMMetaClass CreateMetaClassSmartModel(Guid uid, string nameSpace, string name, string description, SMMetaClass parent)
            {
                var model = Init(new SMMetaClass(), uid, nameSpace, name, description);
                model.Parent = parent;
                model.AreDirectDependenciesSpecified = parent != null;
                return model;
            }

            /// <summary>
            /// The model of a kernel meta class (a classification or meta proxy gets its own model
            /// kind): its values and its parent class (as a descriptor).
            /// </summary>
            public static SMMetaClass CreateMetaClassSmartModel(MetaClass kernelModel)
            {
                if (kernelModel == null) return null;
                SMMetaClass model;
                var proxy = kernelModel as MetaProxy;
                if (proxy != null)
                {
                    var proxyModel = new SMMetaProxy { ExternalKey = proxy.ExternalKey };
                    if (proxy.TargetType != null)
                        proxyModel.TargetMetaClass = Descriptor(proxy.TargetType);
                    model = proxyModel;
                }
                else if (kernelModel.InheritedClassType == MetaClassTypes.ClassificationInterface)
                    model = new SMClassification();
                else
                    model = new SMMetaClass();

                FromKernel(model, kernelModel);
                if (kernelModel.Inheritance != null)
                    model.Parent = Descriptor(kernelModel.Inheritance);
                return model;
            }

            private static SMMetaClass Descriptor(MetaClass kernelModel)
            {
                return CreateMetaClassSmartModel(kernelModel.UID, kernelModel.Namespace, kernelModel.Name, kernelModel.Description, null);
            }

            /// <summary>
            /// The model of a kernel content object (an instance of a meta class), with its meta
            /// class as a descriptor.
            /// </summary>
            public static SMInstance CreateInstanceSmartModel(ContentClass kernelModel)
            {
                if (kernelModel == null) return null;
                var model = FromKernel(new SMInstance(), kernelModel);
                if (kernelModel.MetaClass != null)
                    model.MetaClass = Descriptor(kernelModel.MetaClass);
                return model;
            }

            public static SMMetaProperty CreateMetaPropertySmartModel(Guid uid, string nameSpace, string name, string description, SMPropertyTypes dataType, bool multiLanguage = false)
            {
                var model = Init(new SMMetaProperty(), uid, nameSpace, name, description);
                model.DataType = dataType;
                model.MultiLanguage = multiLanguage;
                return model;
            }

            public static SMMetaProperty CreateMetaPropertySmartModel(Guid uid, string nameSpace, string name, string description, PropertyTypes dataType, bool multiLanguage = false)
            {
                return CreateMetaPropertySmartModel(uid, nameSpace, name, description, SMPropertyTypes.GetInstance(dataType), multiLanguage);
            }

            /// <summary>
            /// The link that puts the meta property on the meta class (not yet added to its list).
            /// </summary>
            public static SMMetaClass2MetaProperty CreateMetaClass2MetaPropertySmartModel(Guid uid, SMMetaClass metaClass, SMMetaProperty metaProperty)
            {
                var model = Init(new SMMetaClass2MetaProperty(), uid, metaProperty?.Namespace, metaProperty?.Name, metaProperty?.Description);
                model.MetaClass = metaClass;
                model.MetaProperty = metaProperty;
                model.OrderID = metaProperty != null ? metaProperty.OrderID : 0;
                return model;
            }

            public static SMRelation CreateRelationSmartModel(Guid uid, string nameSpace, string name, string description, SMMetaClass left, SMMetaClass right)
            {
                var model = Init(new SMRelation(), uid, nameSpace, name, description);
                model.LeftTargetMetaClass = left;
                model.RightTargetMetaClass = right;
                return model;
            }

            public static SMSelectiveList CreateSelectiveListSmartModel(Guid uid, string nameSpace, string name, string description, SMPropertyTypes dataType)
            {
                var model = Init(new SMSelectiveList(), uid, nameSpace, name, description);
                model.DataType = dataType;
                return model;
            }

            /// <summary>
            /// An item of the list (not yet added to the list's items).
            /// </summary>
            public static SMSelectiveItem CreateSelectiveItemSmartModel(Guid uid, string nameSpace, string name, string description, object value, SMSelectiveList selectiveList)
            {
                var model = Init(new SMSelectiveItem(), uid, nameSpace, name, description);
                model.Value = value;
                model.SelectiveList = selectiveList;
                return model;
            }

            public static SMUnit CreateUnitBaseSmartModel(Guid uid, string nameSpace, string name, string description, string symbol)
            {
                var model = Init(new SMUnit(), uid, nameSpace, name, description);
                model.Symbol = symbol;
                return model;
            }

            /// <summary>
            /// A unit item of the unit; it is added to the unit's items.
            /// </summary>
            public static SMUnitItem CreateUnitItemSmartModel(Guid uid, string nameSpace, string name, string description, double factor, double offset, string symbol, SMUnit unitBase)
            {
                var model = Init(new SMUnitItem(), uid, nameSpace, name, description);
                model.Factor = factor;
                model.Offset = offset;
                model.Symbol = symbol;
                model.UnitBase = unitBase;
                if (unitBase != null && !unitBase.UnitItems.Any(ui => ui.SoftEquals(model)))
                    unitBase.UnitItems.Add(model);
                return model;
            }

            public static SMQuery CreateQuerySmartModel(Guid uid, string nameSpace, string name, string description, SMMetaClass filterClass)
            {
                var model = Init(new SMQuery(), uid, nameSpace, name, description);
                model.FilterClass = filterClass;
                return model;
            }

            public static SMQueryItem CreateQueryItemSmartModel(Guid uid, string nameSpace, string name, string description, SMQuery query)
            {
                var model = Init(new SMQueryItem(), uid, nameSpace, name, description);
                model.Query = query;
                return model;
            }

            public static SMApplication CreateApplicationSmartModel(Guid uid, string nameSpace, string name, string description)
            {
                return Init(new SMApplication(), uid, nameSpace, name, description);
            }

            /// <summary>
            /// A new scope (own UBIKID) of the meta class, named like it.
            /// </summary>
            public static SMScopedMetaClass CreateScopedMetaClassSmartModel(SMMetaClass metaClass)
            {
                var model = Init(new SMScopedMetaClass(), Guid.NewGuid(), metaClass?.Namespace, metaClass?.Name, metaClass?.Description);
                model.SMObject = metaClass;
                return model;
            }

            /// <summary>
            /// A new scoped form of the meta property in the scope (not yet added to its list).
            /// </summary>
            public static SMScopedMetaProperty CreateScopedMetaPropertySmartModel(SMMetaProperty metaProperty, SMScopedMetaClass scope)
            {
                var model = Init(new SMScopedMetaProperty(), Guid.NewGuid(), metaProperty?.Namespace, metaProperty?.Name, metaProperty?.Description);
                model.SMObject = metaProperty;
                model.Scope = scope;
                model.OrderID = metaProperty != null ? metaProperty.OrderID : 0;
                return model;
            }

            public static SMScopedQuery CreateScopedQuerySmartModel(SMQuery query, SMContext context)
            {
                var model = Init(new SMScopedQuery(), Guid.NewGuid(), query?.Namespace, query?.Name, query?.Description);
                model.SMObject = query;
                model.Context = context;
                return model;
            }

            public static SMScopedQueryItem CreateScopedQueryItemSmartModel(SMQueryItem queryItem, SMScopedQuery scope)
            {
                var model = Init(new SMScopedQueryItem(), Guid.NewGuid(), queryItem?.Namespace, queryItem?.Name, queryItem?.Description);
                model.SMObject = queryItem;
                model.Scope = scope;
                return model;
            }

            /// <summary>
            /// A connection of the context from the parent class's scope to the child class's,
            /// through the given relation or link property (null: none chosen yet).
            /// </summary>
            public static SMScopedConnection CreateScopedConnectionSmartModel(Guid uid, string nameSpace, string name, string description,
                SMMetaClass parent, SMMetaClass child, SMContext context, SMObject relationOrLinkProperty)
            {
                var model = Init(new SMScopedConnection(), uid, nameSpace, name, description);
                model.Parent = parent;
                model.Child = child;
                model.Context = context;
                model.SMObject = relationOrLinkProperty;
                model.UsesRelation = relationOrLinkProperty is SMRelation;
                return model;
            }

            /// <summary>
            /// A proxy mapping the target class (the proxy also inherits from nothing yet).
            /// </summary>
            public static SMMetaProxy CreateMetaProxySmartModel(Guid uid, string nameSpace, string name, string description, string externalKey, SMMetaClass targetMetaClass)
            {
                var model = Init(new SMMetaProxy(), uid, nameSpace, name, description);
                model.ExternalKey = externalKey;
                model.TargetMetaClass = targetMetaClass;
                return model;
            }

            public static SMMetaProxyProperty CreateMetaProxyPropertySmartModel(Guid uid, string nameSpace, string name, string description)
            {
                return CreateMetaProxyPropertySmartModel(uid, nameSpace, name, description, null, SMPropertyTypes.GetInstance(PropertyTypes.String), null);
            }

            /// <summary>
            /// A proxy property mapping to the target class's property of the given name (not yet
            /// added to the proxy's list).
            /// </summary>
            public static SMMetaProxyProperty CreateMetaProxyPropertySmartModel(Guid uid, string nameSpace, string name, string description,
                string cyvivexPropertyName, SMPropertyTypes dataType, SMMetaProxy metaProxy)
            {
                var model = Init(new SMMetaProxyProperty(), uid, nameSpace, name, description);
                model.CYVIVEXPropertyName = cyvivexPropertyName;
                model.DataType = dataType;
                model.MetaProxy = metaProxy;
                return model;
            }
        }
    }
}
