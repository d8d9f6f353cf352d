/*
 * Proxy sync modes; Undefined is -1 so Master is 0, and the last three modes sit apart from 10.
 */
namespace CYVIVEX.Interface
{
    public enum ProxyUpdateModes
    {
        Undefined = -1,
        Master,
        Client,
        BiDirectional,
        BiDirectional_MasterInCaseOfConflict,
        /// <summary>
        /// NotDefined equals Undefined and EXPORT_AND_IMPORT equals BiDirectional, so neither adds
        /// a new value.
        /// </summary>
        NotDefined = Undefined,
        /// <summary>
        /// Names the data layer (008) uses.
        /// </summary>
        EXPORT_AND_IMPORT = BiDirectional,
        TimeStampOnly = 10,
        LinkOnly = 11,
        ValueOnly = 12
    }
}
