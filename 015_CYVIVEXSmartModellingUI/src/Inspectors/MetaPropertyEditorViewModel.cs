/*
 * Inspector editor for an SMMetaProperty value that also accepts drag and drop. Dropping a picker
 * item sets Value to that item's model as a meta property, and ResetSelection clears it.
 */
using System;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    public class MetaPropertyEditorViewModel : EditorBase<SMMetaProperty>, ILabelledInspector, IDropable
    {
        public MetaPropertyEditorViewModel()
        {
        }

        public string DataFormat => null;
        public Type DataType => typeof(IDragable);

        public bool PostCheckData(object data)
        {
            // Any non-null payload passes this check; Drop does the type filtering afterwards.
            return data != null;
        }

        public void TargetLeft()
        {
        }

        public void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            // If the dropped item's model is not an SMMetaProperty, the as-cast yields null and
            // Value is cleared rather than left as it was.
            if (data is PickerItemViewModel pickerItemViewModel)
                Value = pickerItemViewModel.SmartModel as SMMetaProperty;
        }

        public void ResetSelection()
        {
            Value = null;
        }
    }
}
