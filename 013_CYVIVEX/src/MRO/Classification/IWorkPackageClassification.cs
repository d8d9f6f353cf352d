using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Adds writing the organisation status to reading it.
    /// </summary>
    public interface IWorkPackageClassification : ITaskOwnerClassification
    {
        /// <summary>
        /// Assigns a new value to [MRO.Branch.OrgaEntity.OrgaStatus].
        /// </summary>
        /// <param name="content"></param>
        /// <param name="orgaStatus">The new value of [MRO.Branch.OrgaEntity.OrgaStatus]</param>
        /// <returns>True if the operaility can be concluded successfully, otherwise false.</returns>
        bool TrySetOrgaStatus(IContent content, double? orgaStatus);

        
    }
}
