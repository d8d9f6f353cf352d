/*
 * A "New Objects" settings page under "Project" that lists the object service's new-object
 * settings through a filtered collection view. The filter hides items held in the local
 * _newObjectSettings collection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;

using System.Windows.Data;

using CYVIVEX.WPF.Gemini.Modules.Settings;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;

using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartStudio.Modules.ProjectView.ViewModels
{
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewObjectsSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        private BindableCollection<INewObjectSettingViewModel> _newObjectSettings =
            new BindableCollection<INewObjectSettingViewModel>();

        private SMPropertyTypes _defaultPropertyType = null;

        public NewObjectsSettingsViewModel()
        {
            if (SmartModelerObjectService.CurrentProject != null)
            { 

            }
        }

        public void ApplyChanges()
        {
        }

        public string SettingsPageName { get { return "New Objects"; } }

        public string SettingsPagePath { get { return @"Project"; } }

        public ICollectionView NewObjectSettingsView
        {
            get
            {
                // GetDefaultView returns the shared default view of the collection, so the filter
                // set here also applies to every other binding that uses that default view.
                var result = CollectionViewSource.GetDefaultView(SmartModelerObjectService.NewObjectSettings);
                // The filter is assigned again on every read of the property.
                result.Filter = DoFilter;
                return result;
            }
        }

        public bool DoFilter(object item)
        {
            // Items that are not INewObjectSettingViewModel always pass; those that are pass only
            // if they are absent from _newObjectSettings.
            var typeItem = item as INewObjectSettingViewModel;
            if (typeItem != null) return !_newObjectSettings.Contains(typeItem);
            return true;
        }

    }
}
