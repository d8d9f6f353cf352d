/*
 * Exposes one language entry of a view model's description dictionary, keyed by language code. The
 * value is not stored here; it is read from and written to the owning MultiLanguageValue's
 * SmartModel.DescriptionsByLanguage.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using CYVIVEX.SmartModelling.UI.Services;
    using Caliburn.Micro;
    
    [Serializable]
    public class IndexProperty : ExtendedPropertyChangedBase
    {
        public string Key { get; set; }
        public string Value {
            get {
                string str = null;
                // A null view model, model or dictionary, or a missing key, gives null.
                _owner.ViewModel?.SmartModel?.DescriptionsByLanguage?.TryGetValue( Key, out str);
                return str;
            }
            set {
                if(Key != null && _owner.ViewModel?.SmartModel != null )
                {
                    // The constructor sets this flag, so building an IndexProperty never writes
                    // into the dictionary and the existing entry stays as it is.
                    if (!initializing)
                    {
                        var dico = _owner.ViewModel.SmartModel.DescriptionsByLanguage;
                        if (dico.ContainsKey(Key))
                        {
                            // Removing first lets Add replace an existing entry instead of
                            // throwing on a duplicate key.
                            dico.Remove(Key);
                        }
                        dico.Add(Key, value);
                        // if this is the default language, sets default value					
                        if (Key == SmartModelerObjectService.CurrentProject.DefaultLanguage 
                            && _owner.ViewModel.Description != value)
                        {
                            // Keeps the view model's plain Description in step with the project's
                            // default language. The inequality check avoids a redundant
                            // assignment.
                            _owner.ViewModel.Description = value;
                        }
                        RaisePropertyChanged( () => this.Value);
                    }
                }
            }
        }

        public override bool Equals( object obj )
        {
            // Two entries are equal when their Keys match, whatever their values; GetHashCode
            // likewise uses only Key.
            if( obj is IndexProperty ) 
                return ( (IndexProperty) obj ).Key == Key;
            return base.Equals( obj );
        }

        public override int GetHashCode()
        {
            return 3 + ( Key != null ? 5 * Key.GetHashCode() : 0 );
        }

        private MultiLanguageValue _owner;
        private bool initializing = false;
        public IndexProperty(MultiLanguageValue owner, string key, string value)
        {
            initializing = true;
            _owner = owner;
            this.Key = key;
            this.Value = value;
            initializing = false;
        }
    }
}
