/*
 * Extends the task owner classification for work packages so it can also write the nullable orga
 * status.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IWorkPackageClassification : ITaskOwnerClassification
    {
        bool TrySetOrgaStatus(IContent content, double? orgaStatus);
    }
}
