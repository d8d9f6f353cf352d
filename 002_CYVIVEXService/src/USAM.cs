namespace CYVIVEX.Service
{
    /// <summary>
    /// The USAM service (USAM.svc): the current version of the session and authentication service.
    /// </summary>
    public class USAM : USAM_V360
    {
    }
}
