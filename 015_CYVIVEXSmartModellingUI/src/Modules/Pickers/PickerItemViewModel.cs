using System;
using System.Collections.Generic;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.Pickers
{
    /// <summary>
    /// One model listed in a picker, with the place it was loaded from. It is dragged onto the
    /// worksheets as itself. Two items are equal when their models stand for the same object
    /// (SoftEquals), whatever their sources.
    /// </summary>
    public class PickerItemViewModel : ViewModelBase, IDragable
    {
        private BindableCollection<PickerItemViewModel> _children;

        public PickerItemViewModel(SMObject smartModel, Source source)
        {
            SmartModel = smartModel;
            Source = source;
        }

        public SMObject SmartModel { get; set; }

        public Source Source { get; private set; }

        public string Name
        {
            get { return SmartModel?.Name; }
        }

        public string Description
        {
            get { return SmartModel?.Description; }
        }

        public override string DisplayText
        {
            get { return SmartModel?.DisplayText; }
        }

        /// <summary>
        /// The items below this one when a picker shows a tree (e.g. derived meta classes).
        /// </summary>
        public BindableCollection<PickerItemViewModel> Children
        {
            get { return _children ?? (_children = new BindableCollection<PickerItemViewModel>()); }
        }

        #region IDragable

        public List<Type> DataType
        {
            get { return new List<Type> { typeof(IDragable), typeof(PickerItemViewModel) }; }
        }

        /// <summary>
        /// Dropping an item elsewhere leaves it in its picker.
        /// </summary>
        public void Remove(object i)
        {
        }

        #endregion

        public override bool Equals(object obj)
        {
            var other = obj as PickerItemViewModel;
            if (other == null)
                return false;
            if (SmartModel == null)
                return other.SmartModel == null;
            return SmartModel.SoftEquals(other.SmartModel);
        }

        public override int GetHashCode()
        {
            return SmartModel != null ? SmartModel.UBIKID.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return DisplayText ?? base.ToString();
        }
    }
}
