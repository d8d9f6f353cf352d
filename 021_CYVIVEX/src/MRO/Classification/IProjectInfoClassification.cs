/*
 * Declares reading two separate pairs of nullable dates from a content object: the project start
 * and end dates, and a second pair of start and end dates.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IProjectInfoClassification : IClassification
    {
        bool TryGetProjectStartDate(IContent content, out DateTime? date);
        bool TryGetProjectEndDate(IContent content, out DateTime? date);
        bool TryGetStartDate(IContent content, out DateTime? date);
        bool TryGetEndDate(IContent content, out DateTime? date);
    }
}
