/*
 * Task classification that reads a nullable bool result, the same signature as
 * ICheckTaskClassification.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public interface IInspectionTaskClassification : ITaskClassification
    {
        bool TryGetValue(IContent task, out bool? statusValue);
    }
}
