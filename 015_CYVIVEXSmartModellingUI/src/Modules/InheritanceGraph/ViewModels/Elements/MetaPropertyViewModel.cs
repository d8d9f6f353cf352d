/*
 * Wraps a meta property smart model for the inheritance graph, together with an optional link
 * object that ties it to a class element, and keeps the two in step. Property setters write into
 * the underlying model and then pass a change either to FireChanged or to QueueChange; QueueChange
 * wraps it in a one-entry change log and hands it to the worksheet of the parent class element.
 * FireChanged queues nothing for inherited properties. Name, description, order and the change-log
 * flag go to the link object when there is one. Data type, unit, selective list, reference,
 * category and format are kept on the property model. The reference target is resolved lazily on a
 * background task, and extended loading adds the unit, the selective list and the link to the
 * caller's change log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.Services;
using Kernel = CYVIVEX.SmartModelling.UI.Services.SmartModelerObjectService;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Common;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    [System.Runtime.Serialization.DataContract(IsReference = true)]
    [CYVIVEX.WPF.Gemini.Modules.Toolbox.ToolboxItem(typeof(InheritanceGraphViewModel), "MetaProperty", "Others", @"pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class MetaPropertyViewModel : SmartModelViewModel, IDragable
    {
        // the MC2MP viewmodel is not needed (yet) as it has no GUI
        SMMetaClass2MetaProperty mc2mp = null;
        /// <summary>
        /// Cached reference target. It first holds a descriptor built from the stored UID and name,
        /// is later replaced by the background lookup's result, and is set directly only through
        /// the Reference setter.
        /// </summary>
        SMMetaClass referenceTarget = null;
        /// <summary>
        /// Set when the background lookup starts and never reset, so the Reference getter launches
        /// at most one lookup per instance.
        /// </summary>
        bool referenceTargetLoadingTriggered = false;

        /// <summary>
        /// Drag-and-drop type list: the IDragable interface followed by the runtime type, built as
        /// a new list on each read.
        /// </summary>
        public List<Type> DataType
        {
            get
            {
                List<Type> returnValue = new List<Type>();
                returnValue.Add(typeof(IDragable));
                returnValue.Add(this.GetType());
                return returnValue;
            }
        }

        /// <summary>
        /// Underlying MetaClass to MetaProperty conncotor
        /// </summary>
        public SMMetaClass2MetaProperty MC2MP
        {
            get { return mc2mp; }
            set
            {
                mc2mp = value;
            }
        }

        public MetaClassViewModel ParentViewModel { get; set; }

        /// <summary>
        /// The worksheet always comes from the parent class element. Without a parent it is null,
        /// and every queued change becomes a no-op because the calls use the null-conditional
        /// operator.
        /// </summary>
        public override WorksheetViewModel Worksheet
        {
            get
            {
                return (ParentViewModel != null) ? ParentViewModel.Worksheet : null;
            }
            set
            {
                // ignore setting (usually not in use as the parent element is the reference)
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                base.Name = value;
                // sync MC2MP
                if (MC2MP != null)
                {
                    // The base value is always set, but the link is only overwritten, and a change
                    // only queued, when its name actually differs. Repeating the same value
                    // therefore emits nothing.
                    if (MC2MP.Name != value)
                    {
                        MC2MP.Name = value;

                        // emit a change
                        QueueChange(MC2MP, PropertyValueSet.Instance);
                    }
                }
            }
        }

        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
                // sync MC2MP
                if (MC2MP != null)
                {
                    // Same rule as Name: a change is queued only when the link's description
                    // really changes.
                    if (MC2MP.Description != value)
                    {
                        MC2MP.Description = value;

                        // emit a change
                        QueueChange(MC2MP, PropertyValueSet.Instance);
                    }
                }
            }
        }




        public override bool IsReadOnly
        {
            get
            {
                // A property counts as read-only exactly when its link marks it as inherited.
                return this.IsInherited;
            }
        }

        public bool IsInherited
        {
            // Without a link object the property counts as not inherited, and setting the flag is
            // silently dropped.
            get { return (mc2mp != null) ? mc2mp.IsInherited : false; }
            set
            {
                if (mc2mp != null)
                {
                    mc2mp.IsInherited = value;
                }
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public bool ChangeLogActive
        {
            get { return (mc2mp != null) ? mc2mp.ChangeLogActive : false; }
            set
            {
                if (mc2mp != null)
                {
                    mc2mp.ChangeLogActive = value;
                    // This change is queued even for inherited links, unlike order changes, and it
                    // names the link object rather than the property model.
                    Worksheet?.QueueChange(mc2mp, PropertyValueSet.Instance, true);
                }
            }
        }

        /// <summary>
        /// Property acessing the MCMP OrderID
        /// </summary>
        public int MC2MP_OrderID
        {
            get { return (mc2mp != null) ? mc2mp.OrderID : 0; }
            set
            {
                if(mc2mp!=null)
                {
                    mc2mp.OrderID = value;
                    // An inherited link takes the new order locally but emits no change.
                    if(!mc2mp.IsInherited)
                        Worksheet?.QueueChange(mc2mp, PropertyValueSet.Instance, true);
                }
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual SMPropertyTypes PropertyType
        {
            get { return SmartModel.DataType; }
            set
            {
                SmartModel.DataType = value;
                FireChanged<SMPropertyTypes>(() => PropertyType);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual int OrderID
        {
            get
            {
                // A positive link order wins; a link order of zero or below falls back to the
                // model's own order. Inherited properties are shifted up by 1000. Examples: link
                // 0, model 5, inherited gives 1005; link 3, not inherited gives 3.
                if (MC2MP_OrderID.CompareTo(0) <= 0)
                    return (IsInherited) ? SmartModel.OrderID + 1000 : SmartModel.OrderID;
                else
                    return (IsInherited) ? MC2MP_OrderID + 1000 : MC2MP_OrderID;
            }
            set
            {
                // With a link, the value goes to the link order through MC2MP_OrderID. Only a
                // property without a link changes the model order and calls FireChanged.
                if (mc2mp != null)
                {
                    MC2MP_OrderID = value;
                }
                else
                {
                    SmartModel.OrderID = value;
                    FireChanged<int>(() => OrderID);
                }
            }
        }

        /// <summary>
        /// Both flags compare the kernel value of the data type, so they follow PropertyType.
        /// Refresh re-notifies them because they have no setters of their own.
        /// </summary>
        public virtual bool IsUnitProperty { get { return SmartModel.DataType.CYVIVEXValue.Equals(CYVIVEX.Kernel.PropertyTypes.UNIT); } }
        public virtual bool IsReferenceProperty { get { return SmartModel.DataType.CYVIVEXValue.Equals(CYVIVEX.Kernel.PropertyTypes.REFERENCE); } }

        public virtual bool ReadOnly
        {
            get { return SmartModel.ReadOnly; }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual bool MultiLanguage
        {
            get { return SmartModel.MultiLanguage; }
            set
            {
                SmartModel.MultiLanguage = value;
                FireChanged<bool>(() => MultiLanguage);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual SMSelectiveList SelectiveList
        {
            get { return SmartModel.SelectiveList; }
            set
            {
                SmartModel.SelectiveList = value;
                FireChanged<SMSelectiveList>(() => SelectiveList);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual SMUnitItem UnitItem
        {
            get { return SmartModel.UnitItem; }
            set
            {
                SmartModel.UnitItem = value;
                FireChanged<SMUnitItem>(() => UnitItem);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual SMMetaClass Reference
        {
            get
            {
                // Prepare the referenceTarget if not done yet
                if (referenceTarget == null && SmartModel.ReferenceUID != null)
                {
                    var referenceTargetUID = SmartModel.ReferenceUID.Value;
                    var referenceName = SmartModel.ReferenceName;

                    var descriptor = SmartModelFactory.CreateMetaClassSmartModel(
                        referenceTargetUID,
                        null,
                        referenceName,
                        null,
                        null);

                    referenceTarget = descriptor;

                    if (!referenceTargetLoadingTriggered)
                    {
                        referenceTargetLoadingTriggered = true;

                        // Refresh runs after the lookup has finished and raises Reference among
                        // its notifications, so bindings re-read the resolved target.
                        Task.Run(() =>
                        {
                            var target = FindReferenceTarget();
                            referenceTarget = target?.Clone() as SMMetaClass;
                            Refresh();
                        }).ConfigureAwait(false);
                    }
                }

                return referenceTarget;
            }
            set
            {
                // The setter stores the UID and name on the model, or clears both on null. A later
                // lazy read can then rebuild a descriptor from them.
                referenceTarget = value;
                if (referenceTarget != null)
                {
                    SmartModel.ReferenceUID = referenceTarget.UBIKID;
                    SmartModel.ReferenceName = referenceTarget.Name;
                }
                else
                {
                    SmartModel.ReferenceUID = null;
                    SmartModel.ReferenceName = null;
                }

                FireChanged<SMMetaClass>(() => Reference);
            }
        }

        /// <summary>
        /// Resolution order: models already loaded in the worksheet's situation, then, depending on
        /// Source, the current project's loaded models or the environment meta class list matched
        /// by SoftEquals. If nothing matches, the descriptor itself is returned. ReferenceUID must
        /// be set, because reading .Value of an empty nullable throws.
        /// </summary>
        protected virtual SMMetaClass FindReferenceTarget()
        {
            var referenceTargetUID = SmartModel.ReferenceUID.Value;
            var referenceName = SmartModel.ReferenceName;

            var descriptor = SmartModelFactory.CreateMetaClassSmartModel(
                referenceTargetUID,
                null,
                referenceName,
                null,
                null);

            // check whether the referenced meta class is already loaded within the current situation
            SMMetaClass target = this.Worksheet?.TryGetAlreadyLoadedModelFromSituation(descriptor) as SMMetaClass;

            if (target == null)
            {
                // check whether the referenced meta class is already loaded within the current project
                if (Source == Source.PROJECT)
                {
                    target = SmartModelerUIService.CurrentProject?.TryGetAlreadyLoadedModelFromSituation(descriptor) as SMMetaClass;
                }
                else if (Source == Source.CYVIVEX_ENVIRONMENT)
                {
                    // The search runs over a new list built from the service's meta classes.
                    var items = new List<PickerItemViewModel>(SmartModelerObjectService.MetaClasses);
                    PickerItemViewModel pModel = items.Find(i => i.Source.Equals(Source.CYVIVEX_ENVIRONMENT)
                                                            && descriptor.SoftEquals(i.SmartModel));
                    target = pModel?.SmartModel as SMMetaClass;
                }

                // The descriptor is returned only when every lookup above has failed.
                if (target == null)
                {
                    // still not found, we use the referenced meta class to satisfy the needs of as many clients as possible
                    target = descriptor;
                }
            }

            return target;
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual string Category
        {
            get { return SmartModel.Category; }
            set
            {
                SmartModel.Category = value;
                FireChanged(() => Category);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Property")]
        public virtual string FormatString
        {
            get { return SmartModel.FormatString; }
            set
            {
                SmartModel.FormatString = value;
                FireChanged(() => FormatString);
            }
        }

        /// <summary>
        /// This is the sink for most property setters. Inherited properties change locally but
        /// queue nothing, and any change other than PropertyValueSet also triggers a full Refresh.
        /// </summary>
        protected override void FireChanged(ISpecificChange change)
        {
            if (!IsInherited)
                QueueChange(SmartModel, change);

            if (!(change is PropertyValueSet))
                Refresh();
        }

        protected void QueueChange(SMObject smartModel, ISpecificChange change)
        {
            // Each call builds its own log holding exactly one change. Without a worksheet the
            // change is dropped.
            var properties = new SmartModelChangeLog(true)
            {
                new SmartModelChange(smartModel, change)
            };

            Worksheet?.QueueChanges(properties, true);
        }

        /// <summary>
        /// Narrows the base smart model to SMMetaProperty. Most getters here dereference it without
        /// a null check, so it must be set before they are used.
        /// </summary>
        public new SMMetaProperty SmartModel
        {
            get { return base.SmartModel as SMMetaProperty; }
            set { base.SmartModel = value; }
        }

        /// <summary>
        /// Re-raises notifications for the order, category, format, unit, list, reference,
        /// language, inheritance and type properties, including the derived unit and reference
        /// flags.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            NotifyOfPropertyChange<int>(() => OrderID);
            NotifyOfPropertyChange<string>(() => Category);
            NotifyOfPropertyChange<string>(() => FormatString);
            NotifyOfPropertyChange<SMUnitItem>(() => UnitItem);
            NotifyOfPropertyChange<SMSelectiveList>(() => SelectiveList);
            NotifyOfPropertyChange<SMMetaClass>(() => Reference);
            NotifyOfPropertyChange<bool>(() => MultiLanguage);

            NotifyOfPropertyChange<bool>(() => IsInherited);
            NotifyOfPropertyChange<SMPropertyTypes>(() => PropertyType);
            NotifyOfPropertyChange<bool>(() => IsReferenceProperty);
            NotifyOfPropertyChange<bool>(() => IsUnitProperty);
        }

        public void Remove(object i)
        {

        }

        /// <summary>
        /// Takes the property off its class element, undoable.
        /// </summary>
        public void RemoveFromClass()
        {
            // Passes false, while DeleteFromClass passes true; the parent's RemoveOwnMetaProperty
            // decides what the flag means. Nothing happens without a parent.
            ParentViewModel?.RemoveOwnMetaProperty(this, false);
        }

        /// <summary>
        /// Marks the property's link on its class element deleted, undoable.
        /// </summary>
        public void DeleteFromClass()
        {
            ParentViewModel?.RemoveOwnMetaProperty(this, true);
        }

        /// <summary>
        /// Base loading runs first and is awaited. Then the unit with its unit base, and the
        /// selective list with each of its items, are recorded as Added changes.
        /// </summary>
        protected override async Task InternalLoadExtendedDetails(
            SmartModelChangeLog changes,
            CancellationToken? cancelToken)
        {
            // Postpone extended loading
            await base.InternalLoadExtendedDetails(changes, cancelToken);

            // Take over now for:
            if (UnitItem != null)
            {
                changes.Add(UnitItem, Added.Instance);
                changes.Add(UnitItem.UnitBase, Added.Instance);
            }

            if (SelectiveList != null)
            {
                changes.Add(SelectiveList, Added.Instance);
                changes.AddRange(SelectiveList.SelectiveItems.Select(si => new SmartModelChange(si, Added.Instance)));
            }

            if (mc2mp != null)
            {
                // The link is pointed at the current model and flagged as fully detailed before it
                // is recorded as a DependencySet change.
                mc2mp.MetaProperty = SmartModel;
                mc2mp.AreExtendedDetailsSpecified = true;

                changes.Add(mc2mp, DependencySet.Instance);
            }
        }

    }
}
