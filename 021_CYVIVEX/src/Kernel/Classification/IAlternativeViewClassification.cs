/*
 * Classification contract that reads a content's parent UID through the try pattern and lists the
 * alternative-view children of a parent; its instances are collectable by UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface IAlternativeViewClassification : IClassification, ICollectableClassification
    {
        bool TryGetParentUid(IContent content, out Guid parentUid);

        IList<IWinXContent> GetAlternativeViewChildren(IContent parent);
    }
}
