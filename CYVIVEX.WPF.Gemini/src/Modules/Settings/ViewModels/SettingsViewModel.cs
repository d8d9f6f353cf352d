using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;

namespace CYVIVEX.WPF.Gemini.Modules.Settings.ViewModels
{
    /// <summary>
    /// The settings dialog: the pages of all exported settings editors; OK applies the changes of every
    /// page. NavigateTo opens it on a page.
    /// </summary>
    [Export(typeof(SettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SettingsViewModel : Screen
    {
        private readonly List<ISettingsEditor> _pages;
        private ISettingsEditor _selectedPage;

        [ImportingConstructor]
        public SettingsViewModel([ImportMany] IEnumerable<ISettingsEditor> settingsEditors)
        {
            _pages = settingsEditors.OrderBy(e => e.SettingsPagePath).ThenBy(e => e.SettingsPageName).ToList();
            DisplayName = "Settings";
        }

        public IEnumerable<ISettingsEditor> Pages
        {
            get { return _pages; }
        }

        public ISettingsEditor SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                _selectedPage = value;
                NotifyOfPropertyChange(() => SelectedPage);
            }
        }

        /// <summary>
        /// Selects the page with the given path and name (the first page when none matches).
        /// </summary>
        public void SelectPage(string category, string page)
        {
            SelectedPage = _pages.FirstOrDefault(p => p.SettingsPagePath == category && p.SettingsPageName == page) ?? _pages.FirstOrDefault();
        }

        public void SaveChanges()
        {
            foreach (ISettingsEditor page in _pages)
                page.ApplyChanges();
            this.TryClose(true);
        }

        /// <summary>
        /// Opens the settings dialog on the given page.
        /// </summary>
        public static void NavigateTo(string category, string page)
        {
            SettingsViewModel settings = IoC.Get<SettingsViewModel>();
            settings.SelectPage(category, page);
            IoC.Get<IWindowManager>().ShowDialog(settings);
        }
    }
}
