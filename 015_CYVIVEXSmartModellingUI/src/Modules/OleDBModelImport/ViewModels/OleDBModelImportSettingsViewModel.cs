/*
 * Settings page for the model import, exported as an ISettingsEditor and created anew for each
 * request. It supplies the page title and the path it is listed under. ApplyChanges persists the
 * ModelImport default settings; the page holds no state of its own.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Properties;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.ViewModels
{
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OleDBModelImportSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        public void ApplyChanges()
        {
            ModelImport.Default.Save();
        }

        public string SettingsPageName
        {
            get { return "Model Import Configuration and Column Mappings"; }
        }

        public string SettingsPagePath
        {
            get { return "Model Import"; }
        }
    }
}
