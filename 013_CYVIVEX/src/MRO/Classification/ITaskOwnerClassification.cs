using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Reading the organisation status of task owners.
    /// </summary>
    public interface ITaskOwnerClassification : IBaseMROClassification
    {
        /// <summary>
        /// Try to find a value for content's [MRO.Branch.OrgaEntity.OrgaStatus] property.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="orgaStatus">The value of [MRO.Branch.OrgaEntity.OrgaStatus] if found, otherwise null.</param>
        /// <returns>True if the call succeeds otherwise false</returns>
        bool TryGetOrgaStatus(IContent content, out double? orgaStatus);
    }
}
