using System.Collections.Generic;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    /// <summary>
    /// Outcome of a difference analysis: the differences of each model element that is new,
    /// deleted or changed, keyed by the element.
    /// </summary>
    public class DifferenceAnalysisResult
    {
        private readonly Dictionary<PropertyContainer, PropertyContainerDifferences> _differencesBySubject =
            new Dictionary<PropertyContainer, PropertyContainerDifferences>();

        public Dictionary<PropertyContainer, PropertyContainerDifferences> DifferencesBySubject => _differencesBySubject;
    }
}
