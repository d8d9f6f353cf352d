namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Task whose result is a checked (bool) value.
    /// </summary>
    public interface ICheckTaskClassification : ITaskClassification
    {
    }
}
