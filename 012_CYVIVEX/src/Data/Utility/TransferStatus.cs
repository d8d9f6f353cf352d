namespace CYVIVEX.Data.Utility
{
    /// <summary>
    /// NONE is the starting state before any mapping or transfer.
    /// </summary>
    public enum TransferStatus
    {
        NONE,
        TRANSFERRED,
        ERRONEOUS,
        MAPPED,
        SOURCE_MISSING,
        TARGET_MISSING,
        PARTIALLY_MAPPED
    }
}
