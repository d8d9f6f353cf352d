using System;
using System.Windows;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartStudio.Startup
{
    /// <summary>
    /// The studio program: a WPF application started by the Gemini bootstrapper, which composes the
    /// studio's modules, shows the shell and initializes the modules.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            var app = new App();
            new StudioBootstrapper().Initialize();
            app.Run();
        }
    }

    /// <summary>
    /// Hands the event aggregator to SmartModelerUIService (its messages are published through it)
    /// and opens the start page (the IStartModule export) once the shell is up.
    /// </summary>
    public class StudioBootstrapper : AppBootstrapper
    {
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            SmartModelerUIService.EventAggregator = IoC.Get<IEventAggregator>();
            base.OnStartup(sender, e);
            IoC.Get<IShell>().OpenDocument(IoC.Get<IStartModule>());
        }
    }
}
