namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Task owner status with an overall completion value.
    /// </summary>
    public interface ITaskOwnerStatus:IMROStatus
    {
        /// <summary>
        /// Fertigstellungsgrad der gesamten Arbeitsgruppe oder Arbeitspaket  und zugeordnete Untertasks
        /// </summary>
        double OrgaStatus { get; set; }
    }
}
