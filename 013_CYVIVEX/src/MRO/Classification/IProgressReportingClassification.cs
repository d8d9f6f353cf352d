/*
 * Measurement classification that also reports whether a task has started and lists its valid
 * selectable values.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public interface IProgressReportingClassification : IMeasurementTaskClassification
    {
        bool TaskIsStarted(IContent task);
        ISelectiveList<double> GetValidSelectiveList(IContent content, bool includeCurrentValue = true);
    }
}
