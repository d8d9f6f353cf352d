/*
 * Reads a POI group item's parent Guid from the content as a nullable value.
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
