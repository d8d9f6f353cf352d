/*
 * Declares reading the ID of the icon assigned to a content object.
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
