/*
 * Returns the Guid of the icon object that a content refers to.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithIconClassification : IClassification
    {
        bool TryGetIconID(IContent content, out Guid uid);
    }
}
