using System;
using System.Collections.Generic;

namespace CYVIVEX.SmartModelling.UI.Common.DragDrop
{
    /// <summary>
    /// Something that can be dragged: the types it can be dropped as (a drop target picks its handling by
    /// them), and removing an item from it when it is dropped elsewhere.
    /// </summary>
    public interface IDragable
    {
        List<Type> DataType { get; }

        void Remove(object i);
    }
}
