/*
 * Error codes from a proxy update; zero means no error, and six codes carry a Description text
 * that starts with the member's own name.
 */
using System.ComponentModel;

namespace CYVIVEX.Interface
{

    public enum ProxyUpdateErrorCode
    {
        NoError = 0,
        [Description("UnknownProxyType: The Proxy or its MetaProxy is not configured correctly (e.g. not using the right Metaclass)")]
        UnknownProxyType = 1,
        /// <summary>
        /// Apart from NoError, the only explicitly numbered code without a description text.
        /// </summary>
        NotQueued = 2,
        [Description("TargetInstanceCreationFailed: Cannot find target (ubikle) and creation of a new targetinstance was not successfull")]
        TargetInstanceCreationFailed = 3,
        [Description("SyncProxyAndTargetDataFailed: An error occured during the update of the data on the target proxy (e.g. wrong data type, etc.)")]
        SyncProxyAndTargetDataFailed = 4,
        [Description("SyncProxyAndTargetReferencesFailed: An error occured during the update of the references of the proxy")]
        SyncProxyAndTargetReferencesFailed = 5,
        [Description("UnknownTargetType: The TargetType is not configured correctly (e.g. wront Target Meta Class)")]
        UnknownTargetType = 6,
        [Description("NoTargetInstanceAvailable: The target object for an proxy is not available any more (only for export)")]
        NoTargetInstanceAvailable = 7,
        /// <summary>
        /// These two have no explicit number or description, so they continue the sequence as 8 and
        /// 9.
        /// </summary>
        TargetInstanceDeletionFailed,
        WriteToExternalFailed
    };

}
