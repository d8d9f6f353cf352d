namespace CYVIVEX.Kernel
{
  /// <summary>
  /// The default value 0 selects SingleLocal_Management.
  /// </summary>
  public enum SessionManagementType
  {
    SingleLocal_Management = 0,
    LAS_Management = 1,

    // The web service's name for local session management.
    LocalSessions = SingleLocal_Management
  }
}
