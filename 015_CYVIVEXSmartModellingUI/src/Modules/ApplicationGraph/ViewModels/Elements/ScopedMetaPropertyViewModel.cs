/*
 * View model for a meta property placed inside a scope element. It wraps an SMScopedMetaProperty
 * held in the base SmartModel, and takes its worksheet from its parent scope element. It shows the
 * property's OrderID in the inspector and can be dragged. Removing it is left to the parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
    /// <summary>
    /// The scoped form of a meta property inside a scope element; offered in the toolbox to drop
    /// onto scopes.
    /// </summary>
    [DataContract(IsReference = true)]
    [CYVIVEX.WPF.Gemini.Modules.Toolbox.ToolboxItem(typeof(ApplicationGraphViewModel), "Scoped MetaProperty", "Others", @"pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class ScopedMetaPropertyViewModel : SmartModelViewModel, IDragable
    {
        public ScopedMetaPropertyViewModel()
        {
        }

        public ScopedMetaClassViewModel ParentViewModel { get; set; }

        /// <summary>
        /// The worksheet of the scope element the property belongs to.
        /// </summary>
        public override WorksheetViewModel Worksheet
        {
            // Derived from ParentViewModel on every read, so it stays null until ParentViewModel
            // is set; the empty setter ignores any value assigned to it.
            get { return ParentViewModel?.Worksheet; }
            set { }
        }

        public new SMScopedMetaProperty SmartModel
        {
            // The `as` cast gives null when the base model is of another type, so OrderID then
            // reads 0 and drops writes.
            get { return base.SmartModel as SMScopedMetaProperty; }
            set { base.SmartModel = value; }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Scope")]
        public int OrderID
        {
            get { return SmartModel != null ? SmartModel.OrderID : 0; }
            set
            {
                // With no model there is nothing to store, so the value is lost and no change
                // notification is raised.
                if (SmartModel == null)
                    return;
                SmartModel.OrderID = value;
                FireChanged(() => OrderID);
            }
        }

        public List<Type> DataType
        {
            // GetType() reports the runtime type, so a subclass offers its own type alongside
            // IDragable.
            get { return new List<Type> { typeof(IDragable), GetType() }; }
        }

        public void Remove(object i)
        {
        }

        /// <summary>
        /// Takes the property out of its scope, undoable.
        /// </summary>
        public void RemoveFromClass()
        {
            // Does nothing when the property has no parent scope element.
            ParentViewModel?.RemoveScopedProperty(this);
        }
    }
}
