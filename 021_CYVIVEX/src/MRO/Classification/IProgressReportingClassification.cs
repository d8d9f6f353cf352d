/*
 * Extends the measurement task classification with a test of whether a task has started and a
 * selective list of valid doubles; the list includes the current value by default.
 */
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public interface IProgressReportingClassification : IMeasurementTaskClassification
    {
        bool TaskIsStarted(IContent task);
        ISelectiveList<double> GetValidSelectiveList(IContent content, bool includeCurrentValue = true);
    }
}
