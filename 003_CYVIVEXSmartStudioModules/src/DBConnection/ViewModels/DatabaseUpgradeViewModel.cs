using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using CYVIVEX.UI.VersionUpgrade;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// The schema set-up/upgrade dialog: every module the database can be brought to another version
    /// of, with the versions offered (the highest preselected); OK gives the chosen versions.
    /// </summary>
    public class DatabaseUpgradeViewModel : Screen
    {
        public DatabaseUpgradeViewModel(ModuleUpgradeOptions options)
        {
            DisplayName = "Database upgrade";
            Modules = options.AvailableVersionsPerModule.Select(m => new ModuleVersionChoice(m.Key, m.Value)).ToList();
        }

        public List<ModuleVersionChoice> Modules { get; private set; }

        public ModuleUpgradeDecisions Decisions
        {
            get
            {
                return new ModuleUpgradeDecisions
                {
                    DesignatedVersionsPerModule = Modules.Where(m => m.SelectedVersion != null).ToDictionary(m => m.Module.ID, m => m.SelectedVersion)
                };
            }
        }

        /// <summary>
        /// A module, its database version (none when it isn't installed yet) and the version chosen.
        /// </summary>
        public class ModuleVersionChoice
        {
            public ModuleVersionChoice(ModuleInfo module, List<Version> versions)
            {
                Module = module;
                Versions = versions;
                SelectedVersion = versions.Max();
            }

            public ModuleInfo Module { get; private set; }

            public List<Version> Versions { get; private set; }

            public Version SelectedVersion { get; set; }
        }
    }
}
