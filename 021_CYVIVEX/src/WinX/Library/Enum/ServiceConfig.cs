using System;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Binding used for the content service.
    /// </summary>
    public enum ServiceConfig
    {
        WSHttpBinding,
        BasicHttpBinding,

        // Names the WinX service proxies (019) and the sync handler (023) use: Secure picks the basic
        // HTTP (SOAP11) endpoint, UseLegacy (the sync handler's default) the SOAP one.
        Secure = BasicHttpBinding,
        UseLegacy = WSHttpBinding
    }

}
