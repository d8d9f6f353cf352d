namespace CYVIVEX.Library.Enum
{
    /// <summary>
    /// Selects the WCF binding used for the service.
    /// </summary>
    public enum ServiceConfig
    {
        WSHttpBinding,
        BasicHttpBinding
    }
}
