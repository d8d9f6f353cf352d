using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// The check result is a bool, either quality or state.
    /// </summary>
    public interface ICheckTaskClassification : ITaskClassification
    {
        /// <summary>
        /// Evaluate the value of a result property for a check task - either .Quality or .State
        /// </summary>
        /// <param name="task"></param>
        /// <param name="statusValue"></param>
        /// <returns></returns>
        bool TryGetValue(IContent task, out bool? statusValue);
    }
}
