namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that stays locked until it is scanned.
    /// </summary>
    public interface IUnlockByScanClassification : IClassification
    {
    }
}
