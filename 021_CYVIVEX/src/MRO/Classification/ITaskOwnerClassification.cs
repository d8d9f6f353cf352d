/*
 * Extends the base MRO classification so it can read the orga status as a nullable double.
 */
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    public interface ITaskOwnerClassification : IBaseMROClassification
    {
        bool TryGetOrgaStatus(IContent content, out double? orgaStatus);
    }
}
