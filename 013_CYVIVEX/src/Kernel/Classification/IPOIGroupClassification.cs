/*
 * Geo classification for POI groups that adds a nullable group Guid and a description read from
 * the content.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IPOIGroupClassification : IGeoClassification, ICollectableClassification, IClassification
    {
        bool TryGetID(IContent content, out Guid? uid);
        bool TryGetDescription(IContent content, out string description);
    }
}
