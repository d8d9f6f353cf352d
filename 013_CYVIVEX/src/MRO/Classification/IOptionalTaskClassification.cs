namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Task that is optional: it adds neither organisational status nor progress to its owner.
    /// </summary>
    public interface IOptionalTaskClassification : ITaskClassification
    {
    }
}
