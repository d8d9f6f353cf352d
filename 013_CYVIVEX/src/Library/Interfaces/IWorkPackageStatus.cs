namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Work package status with its own completion value and confirm flag.
    /// </summary>
    public interface IWorkPackageStatus:ITaskOwnerStatus, IMROStatus
    {
        /// <summary>
        /// Fertigstellungsgrad des gesamten Arbeitspaket und  der ihm zugeordneten Tasks.
        /// </summary>
        double WPOrgaStatus { get; set; }

        /// <summary>
        /// Task kann abgestempelt werden
        /// </summary>
        bool CanConfirm { get; set; }
    }
}
