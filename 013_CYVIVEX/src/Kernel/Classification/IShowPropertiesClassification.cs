namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content whose properties are shown when it is opened.
    /// </summary>
    public interface IShowPropertiesClassification : IClassification
    {
    }
}
