namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that has alternative view children.
    /// </summary>
    public interface IHasAlternativeChildClassification : IClassification
    {
    }
}
