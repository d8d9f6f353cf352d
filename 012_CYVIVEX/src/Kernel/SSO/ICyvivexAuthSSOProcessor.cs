/*
 * SSO processor that additionally returns a Login for an OS type.
 */
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel.SSO
{
    public interface ICyvivexAuthSSOProcessor : ISSOProcessor
    {
        Login GetLogin(OSTypes osType);
    }
}
