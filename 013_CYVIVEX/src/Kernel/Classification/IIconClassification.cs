/*
 * Collectable classification that reads icon bytes from a content and records, by Guid, which
 * object uses which icon.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IIconClassification : ICollectableClassification, IClassification
    {
        bool TryGetIcon(IContent content, out byte[] icon);
        void ReportObjectWithIcon(Guid iconObjectUid, Guid objectWithIconUid);
    }
}
