/*
 * Enumerates result codes for reading a proxy property's value and writing it to a target
 * property. Each member has an explicit number, so the stored or compared values do not shift if
 * members are reordered. Some members carry a Description attribute with a readable message, and
 * the others have none.
 */
namespace CYVIVEX.Interface
{
    public enum ProxyValueErrorCode
    {
        /// <summary>
        /// Zero, so a field or variable of this enum that is only default-initialized reads as
        /// NoError.
        /// </summary>
        NoError = 0,

        [System.ComponentModel.Description("GetImportValueFailed: Proxy property not found.")]
        GetImportValueFailed = 1,

        [System.ComponentModel.Description("ConvertProxyValueFailed: Please check if type of proxy property fits to type of target (ubiqule) property.")]
        ConvertProxyValueFailed = 2,

        SetValueFailed = 3,

        GetValueFailed = 4,

        /// <summary>
        /// The numbers are grouped. 1 to 4 cover the get, convert and set steps. 10 to 15 cover the
        /// proxy object, update permission, timestamps and data types. 20 and above cover
        /// exceptions, reference proxies and the target property.
        /// </summary>
        UnknownProxyObject = 10,

        UpdateNotAllowed = 11,

        [System.ComponentModel.Description("ImportValueOutdated: The value at the target (ubiqule) property is more up to date than on the proxy property. Cannot write older value from proxy property to target (ubiqule) property. Check UTS on target (ubiqule) property and InterfaceTimeStamp on proxy side.")]
        ImportValueOutdated = 12,

        [System.ComponentModel.Description("NoImportValueAvailable: Cannot read value from proxy property (but proxy property was found). Import value of proxy property is null.")]
        NoImportValueAvailable = 13,

        [System.ComponentModel.Description("NotSupportedPropertyType: The proxy property value was null or the target (ubiqule) property does not support the datatype of the proxy property.")]
        NotSupportedPropertyType = 15,

        InternalException = 20,

        [System.ComponentModel.Description("Cannot Resolve Reference Proxy")]
        CannotResolveReferenceProxy = 21,

        [System.ComponentModel.Description("Can resolve reference proxy but it has no target.")]
        ReferenceProxyHasNoTarget = 22,

        [System.ComponentModel.Description("NoPropertyOnTargetAvailable: No property on the target (ubiqule) available. Cannot write to nothing.")]
        NoPropertyOnTargetAvailable = 23,
    }
}
