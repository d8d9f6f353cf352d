namespace CYVIVEX.Library.Enum
{
    /// <summary>
    /// Selects the WCF binding used for the service.
    /// </summary>
    public enum ServiceConfig
    {
        WSHttpBinding,
        BasicHttpBinding,

        // Names the sync handler (016) and the service proxies (010) use: the .NET (SOAP)
        // endpoint, and the basic HTTP (SOAP11) endpoint.
        DotNet = WSHttpBinding,
        SOAP11 = BasicHttpBinding,
        NonSecure = BasicHttpBinding
    }
}
