namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// A part of the studio the bootstrapper finds through MEF: Initialize runs for every module first,
    /// PostInitialize after all are initialized (e.g. to show tool panels).
    /// </summary>
    public interface IModule
    {
        void Initialize();

        void PostInitialize();
    }
}
