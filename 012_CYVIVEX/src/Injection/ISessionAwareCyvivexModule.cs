/*
 * A module that can also be terminated for one specific environment.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Injection
{
    public interface ISessionAwareCyvivexModule : ICyvivexModule
    {
        void Terminate(CYVIVEXEnvironment environment);       
    }
}
