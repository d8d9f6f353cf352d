// Stand-in for ASP.NET Identity's Microsoft.AspNet.Identity.Owin (not served by a registry): only the
// sign-in outcome the web client (018) reports for its session's data provider.
namespace Microsoft.AspNet.Identity.Owin
{
    public enum SignInStatus
    {
        Success,
        Failure
    }
}
