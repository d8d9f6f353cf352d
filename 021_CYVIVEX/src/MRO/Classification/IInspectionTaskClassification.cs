namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Task that is an inspection.
    /// </summary>
    public interface IInspectionTaskClassification : ITaskClassification
    {
    }
}
