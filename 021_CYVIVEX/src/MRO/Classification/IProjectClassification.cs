/*
 * Declares a collectable classification for projects that reads a project's start date and end
 * date, each of which may be null.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.MRO.Classification
{
    public interface IProjectClassification : ICollectableClassification
    {
        bool TryGetStartDate(IContent content, out DateTime? date);
        bool TryGetEndDate(IContent content, out DateTime? date);
    }

}
