using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Reading MRO values; each Try method returns false when the value cannot be obtained.
    /// </summary>
    public interface IBaseMROClassification : ICollectableClassification, IClassification
    {
        /// <summary>
        /// Given a content object with [MRO.Task] classification, attempts to obtain
        /// the value of its [MRO.Task.Progress] property
        /// </summary>
        /// <param name="task"></param>
        /// <param name="progress">The value of [MRO.Task.Progress]</param>
        /// <returns>True if the call succeeds, otherwise false</returns>
        bool TryGetProgress(IContent task, out double? progress);

        /// <summary>
        /// Given a content object, attempts to retrieve the value of MRO.Branch.Base.Weight for it.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="weight"></param>
        /// <returns>True if a weight value is found, otherwise false</returns>
        bool TryGetWeight(IContent content, out double? weight);

        /// <summary>
        /// Try to find a value for content's [MRO.Task.Task.TechStatus] property.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="techStatus">The value of [MRO.Task.Task.TechStatus] if found, otherwise null.</param>
        /// <returns>True if the call succeeds otherwise false</returns>
        bool TryGetTechStatus(IContent content, out double? techStatus);
    }
}
