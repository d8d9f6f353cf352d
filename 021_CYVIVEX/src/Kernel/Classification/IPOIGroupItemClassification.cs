/*
 * Declares reading the nullable ID of the POI group that is an item's parent.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IPOIGroupItemClassification : IClassification
    {
        bool TryGetParentID(IContent content, out Guid? parentUid);
    }
}
