using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// Base of the modules: gives them the shell and empty start-up steps to override.
    /// </summary>
    public abstract class ModuleBase : IModule
    {
#pragma warning disable 649
        [Import]
        private IShell _shell;
#pragma warning restore 649

        protected IShell Shell
        {
            get { return _shell; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void PostInitialize()
        {
        }
    }
}
