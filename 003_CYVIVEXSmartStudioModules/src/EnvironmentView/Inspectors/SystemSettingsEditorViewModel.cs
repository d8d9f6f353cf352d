/*
 * Edits system settings held as a dictionary from setting key to SystemSetting. The view calls
 * Initialize on load, which rebuilds CurrentSettings with one SettingsViewModel row per entry of
 * Value. The view calls Commit on click, which writes each changed row to the database. Each row
 * tracks its own edit through IsChanged, which the Value setter sets, and Commit clears those
 * flags and IsDirty afterwards. The two generic builders pick an editor when a property's type is
 * exactly T and create a new TEditor for each property.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using CYVIVEX.Kernel;
using static CYVIVEX.Kernel.CYVIVEXEnvironment;
using CYVIVEX.SmartModelling.UI;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.Inspectors
{
    
    public class SystemSettingsEditorViewModel : EditorBase<Dictionary<Kernel.SystemSettings, SystemSetting>>, ILabelledInspector
    {
        private BindableCollection<SettingsViewModel> _currentSettings;
        private bool _isDirty;

        public void Initialize()
        {
            // Runs on the UI thread because CurrentSettings is a bound collection whose change
            // notifications reach the view.
            Execute.OnUIThread(() => UpdateSettings());
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                _isDirty = value;
                NotifyOfPropertyChange(() => IsDirty);
            }
        }

        public void SetDirty()
        {
            IsDirty = true;
        }

        public BindableCollection<SettingsViewModel> CurrentSettings
        {
            get {
                // Created on first read so Clear and Add never meet a null collection.
                return _currentSettings ?? (_currentSettings = new BindableCollection<SettingsViewModel>());
            }
            set
            {
                _currentSettings = value;
                NotifyOfPropertyChange(() => CurrentSettings);
            }
        }

        private void UpdateSettings()
        {
            // Cleared first so that calling Initialize again replaces the rows instead of
            // appending duplicates.
            CurrentSettings.Clear();
            foreach (var set in Value)
            {
                // Only the string value of each SystemSetting is copied into the row. Edits reach
                // the database through Commit, not through this dictionary.
                CurrentSettings.Add(new SettingsViewModel(set.Key, set.Value.Value));
            }
        }

        public void Commit()
        {
            foreach (var setting in CurrentSettings.Where(a => a.IsChanged))
            {
                SmartModelerObjectService.CYVIVEXEnvironment.UpdateSystemSettingInDatabase(setting.Key, setting.Value);
                // Reset so the next Commit does not write the same row again.
                setting.IsChanged = false;
            }
            IsDirty = false;
        }
    }

    public class SettingsViewModel : ExtendedPropertyChangedBase
    {
        private Kernel.SystemSettings _key;
        private string _value;
        private bool _isChanged;

        public SettingsViewModel(Kernel.SystemSettings key, string value)
        {
            _key = key;
            // The fields are set directly rather than through the setters, so a new row does not
            // start out marked as changed.
            _value = value;
        }

        public Kernel.SystemSettings Key
        {
            get { return _key; }
            set
            {
                _key = value;
                NotifyOfPropertyChange(() => Key);
            }
        }
        
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Any assignment marks the row changed, even one that stores the same text again.
                IsChanged = true;
                NotifyOfPropertyChange(() => Value);
            }
        }

        public bool IsChanged
        {
            get { return _isChanged; }
            set
            {
                _isChanged = value;
                NotifyOfPropertyChange(() => IsChanged);
            }
        }
    }

    
    public class InjectionMetaDataEditorViewModel : EditorBase<List<Injection.ICyvivexInjectionMetaData>>, ILabelledInspector
    {
        
    }


    #region Setting Editor

    public class SystemSettingsPropertyEditorBuilder<T, TEditor> : PropertyEditorBuilder where TEditor : IEditor, new()
    {
        public override bool IsApplicable(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            
            // This is an exact type match, so a property whose type derives from T is not matched.
            return propertyDescriptor.PropertyType == typeof(T);
        }

        public override IEditor BuildEditor(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            return new TEditor();
        }
    }

    public class InjectionMetaDataPropertyEditorBuilder<T, TEditor> : PropertyEditorBuilder where TEditor : IEditor, new()
    {
        public override bool IsApplicable(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {

            return propertyDescriptor.PropertyType == typeof(T);
        }

        public override IEditor BuildEditor(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            return new TEditor();
        }
    }
    #endregion
}
