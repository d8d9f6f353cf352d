namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Geo content that is a point of interest.
    /// </summary>
    public interface IPOIClassification : IGeoClassification, IClassification
    {
    }
}
