/*
 * Declares the base MRO classification, which reads a content object's progress, weight and
 * technical status, each as a nullable double.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IBaseMROClassification : IClassification
    {
        bool TryGetProgress(IContent task, out double? progress);
        bool TryGetWeight(IContent content, out double? weight);
        bool TryGetTechStatus(IContent content, out double? techStatus);
    }
}
