/*
 * Extends the geo classification for POI groups so it can read a group's nullable ID and its
 * description text.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IPOIGroupClassification : IGeoClassification
    {
        bool TryGetID(IContent content, out Guid? uid);
        bool TryGetDescription(IContent content, out string description);
    }
}
