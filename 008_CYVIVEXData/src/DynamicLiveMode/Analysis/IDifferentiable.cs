using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis
{
    /// <summary>
    /// A model element that can be compared with another one of the same identifier.
    /// </summary>
    public interface IDifferentiable
    {
        /// <summary>
        /// Untyped, so both Guid based and other keys can be compared.
        /// </summary>
        object Identifier { get; }

        /// <summary>
        /// This function analyses the fundamental differences between two differentiables. 
        /// The current differentiable instance will be considered as reference. This means properties won't get recorded if they don't exist in the reference.
        /// If the other instance has an additional property, this property will be ignored.
        /// </summary>
        /// <param name="other">Reference differentiable instance, which is the base and could be overwritten</param>
        /// <param name="result">The result, corresponding task based on the coupling type</param>
        bool RecordDifferences(IDifferentiable other, ref DifferenceAnalysisResult result);
    }
}
