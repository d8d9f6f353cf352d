namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Categpry of the workflow.
  /// </summary>
  public enum WorkflowCategory
  {
    /// <summary>
    /// System
    /// </summary>
    System = 0,

    /// <summary>
    /// Custom
    /// </summary>
    Custom = 1,

    /// <summary>
    /// Link
    /// </summary>
    Link = 2,

    /// <summary>
    /// Document
    /// </summary>
    Document = 3,

    /// <summary>
    /// Display
    /// </summary>
    Display = 4,

    /// <summary>
    /// Design
    /// </summary>
    Design = 5,

    /// <summary>
    /// Data Exchange
    /// </summary>
    DataExchange = 6,

    /// <summary>
    /// Classification
    /// </summary>
    Classification = 7,

    /// <summary>
    /// General
    /// </summary>
    General = 8,

    /// <summary>
    /// Details
    /// </summary>
    Details = 9
  }
}
