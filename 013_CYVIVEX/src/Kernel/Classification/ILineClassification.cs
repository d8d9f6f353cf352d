namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Geography drawn as a line.
    /// </summary>
    public interface ILineClassification : IGeographyClassification, IClassification
    {
    }
}
