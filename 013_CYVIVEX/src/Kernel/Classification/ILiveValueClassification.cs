namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Meta property whose value is a live value.
    /// </summary>
    public interface ILiveValueClassification : IMetaPropertyClassification
    {
    }
}
