/*
 * User prompts: awaitable database-upgrade and version-incompatibility dialogs, plus synchronous
 * message box and pick-one or pick-many dialogs that return a bool.
 */
using System.Collections.Generic;
using CYVIVEX.UI.VersionUpgrade;
using System.Threading.Tasks;

namespace CYVIVEX.UI
{
    public interface UIContext
    {
        Task<ModuleUpgradeDecisions> PromptForDatabaseUpgrade(ModuleUpgradeOptions options);

        Task PromptVersionIncompatibility(ModuleVersionIncompatibilities error);

        bool ShowMessageBox(string title, string description, bool showOKButton = true, bool showCancelButton = false);

        /// <summary>
        /// By default only the OK button shows; the chosen candidate comes back through the out
        /// parameter.
        /// </summary>
        bool ChooseSingleInstance<T>(string title, string description, IList<T> candidates, out T selection, bool showOKButton = true, bool showCancelButton = false);

        bool ChooseMultipleInstances<T>(string title, string description, IList<T> candidates, out List<T> selections, bool showOKButton = true, bool showCancelButton = false);
    }
}
