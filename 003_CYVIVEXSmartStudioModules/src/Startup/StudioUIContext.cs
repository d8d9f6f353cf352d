using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels;
using CYVIVEX.UI;
using CYVIVEX.UI.VersionUpgrade;

namespace CYVIVEX.SmartStudio.Startup
{
    /// <summary>
    /// The studio's answers to the kernel's questions while an environment is opened (schema set-up
    /// and upgrade, choices): message boxes and the start page's dialogs, shown on the UI thread
    /// (the connection opens the environment on a pool thread).
    /// </summary>
    public class StudioUIContext : UIContext
    {
        /// <summary>
        /// Lets the user pick each module's target version; cancelling gives no decisions, so no
        /// module is adapted.
        /// </summary>
        public Task<ModuleUpgradeDecisions> PromptForDatabaseUpgrade(ModuleUpgradeOptions options)
        {
            var dialog = new DatabaseUpgradeViewModel(options);
            ModuleUpgradeDecisions decisions = ShowDialog(dialog) ? dialog.Decisions : null;
            return Task.FromResult(decisions);
        }

        public Task PromptVersionIncompatibility(ModuleVersionIncompatibilities error)
        {
            string modules = string.Join(Environment.NewLine, error.IncompatibleVersionPerModule
                .Select(m => string.Format("{0} {1} (supported up to {2})", m.Key.Name, m.Key.Version, m.Value)));
            ShowMessageBox("Incompatible database", "The database is newer than this program supports:" + Environment.NewLine + modules);
            return Task.FromResult(0);
        }

        public bool ShowMessageBox(string title, string description, bool showOKButton = true, bool showCancelButton = false)
        {
            MessageBoxResult result = MessageBoxResult.None;
            Execute.OnUIThread(() => result = MessageBox.Show(description, title, showCancelButton ? MessageBoxButton.OKCancel : MessageBoxButton.OK));
            return result == MessageBoxResult.OK;
        }

        public bool ChooseSingleInstance<T>(string title, string description, IList<T> candidates, out T selection, bool showOKButton = true, bool showCancelButton = false)
        {
            var dialog = new ChooseInstancesViewModel(title, description, candidates.Cast<object>(), false, showCancelButton);
            bool ok = ShowDialog(dialog);
            selection = ok ? dialog.Selections.OfType<T>().FirstOrDefault() : default(T);
            return ok;
        }

        public bool ChooseMultipleInstances<T>(string title, string description, IList<T> candidates, out List<T> selections, bool showOKButton = true, bool showCancelButton = false)
        {
            var dialog = new ChooseInstancesViewModel(title, description, candidates.Cast<object>(), true, showCancelButton);
            bool ok = ShowDialog(dialog);
            selections = ok ? dialog.Selections.OfType<T>().ToList() : new List<T>();
            return ok;
        }

        private static bool ShowDialog(object dialog)
        {
            bool? result = null;
            Execute.OnUIThread(() => result = IoC.Get<IWindowManager>().ShowDialog(dialog));
            return result == true;
        }
    }
}
