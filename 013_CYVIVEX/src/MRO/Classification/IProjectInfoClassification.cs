/*
 * Reads two pairs of dates from content: a project start and end and a separate start and end,
 * each through a try method with a nullable date.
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
