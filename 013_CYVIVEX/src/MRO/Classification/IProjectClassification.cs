/*
 * Collectable classification that tries to read the start and end dates of content, each nullable.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IProjectClassification : ICollectableClassification, IClassification
    {
        bool TryGetStartDate(IContent content, out DateTime? date);

        bool TryGetEndDate(IContent content, out DateTime? date);
    }
}
