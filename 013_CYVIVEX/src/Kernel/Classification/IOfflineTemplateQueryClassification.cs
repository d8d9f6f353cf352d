namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Template variant of the offline query.
    /// </summary>
    public interface IOfflineTemplateQueryClassification : IOfflineQueryClassification, IClassification
    {
    }
}
