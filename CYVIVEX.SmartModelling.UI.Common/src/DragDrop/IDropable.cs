using System;

namespace CYVIVEX.SmartModelling.UI.Common.DragDrop
{
    /// <summary>
    /// A drop target: the data type (or the data format) it takes, a last check of the dragged data, the
    /// notice that the drag left it, and the drop at an index or a position.
    /// </summary>
    public interface IDropable
    {
        Type DataType { get; }

        string DataFormat { get; }

        bool PostCheckData(object data);

        void TargetLeft();

        void Drop(object sender, object data, int index = -1, double x = 0, double y = 0);
    }
}
