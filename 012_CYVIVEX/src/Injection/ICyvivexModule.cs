/*
 * A plugin module with an initialize, terminate and initialized-check lifecycle tied to an
 * environment, exposing its system definition provider.
 */
using CYVIVEX.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.Injection
{
    public interface ICyvivexModule : ICyvivexPlugin
    {
        void Initialize(CYVIVEXEnvironment environment);

        void Terminate();

        bool Initialized();
        
        ISystemDefinitionProvider SystemDefinitionsProvider { get; }

    }
}
