/*
 * Per-item transfer outcomes; the later names are aliases sharing the values of the first seven,
 * so OK and DATA_READY both equal MAPPED.
 */
namespace CYVIVEX.Data.Utility
{
    public enum TransferStatus
    {
        NONE,
        TRANSFERRED,
        ERRONEOUS,
        MAPPED,
        SOURCE_MISSING,
        TARGET_MISSING,
        PARTIALLY_MAPPED,
        /// <summary>
        /// Names the data layer (008) uses.
        /// </summary>
        DATA_READY = MAPPED,
        MIXED_READYABLE = PARTIALLY_MAPPED,
        SOURCE_PROBLEM = SOURCE_MISSING,
        COLUMN_EXISTENCE_PROBLEM = TARGET_MISSING,
        ERROR = ERRONEOUS,
        DONE = TRANSFERRED,
        OK = MAPPED,
        /// <summary>
        /// Resolved equals PARTIALLY_MAPPED and MIXED_READYABLE, so these three cannot be told
        /// apart at run time.
        /// </summary>
        Resolved = PARTIALLY_MAPPED
    }
}
