using System;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Binding used for the content service.
    /// </summary>
    public enum ServiceConfig
    {
        WSHttpBinding,
        BasicHttpBinding
    }

}
