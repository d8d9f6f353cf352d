/*
 * View model for one language, identified by a code, with a description and a default flag. Each
 * property setter raises a change notification, and equality compares codes only.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using System;
    using CYVIVEX.SmartModelling.Common.Models;

    #region ViewModel for Languages
    /// <summary>
    /// Simple view model encapsulating a language description and a default flag
    /// </summary>
    public class LanguageViewModel : ViewModelBase
    {
        //-----------------PROPERTIES---------------------

        private bool _isDefault;
        private string _code;
        private string _description;

        //---------------------CONSTRUCTORS---------------------

        public LanguageViewModel() { }
        public LanguageViewModel(string code)
        {
            this.Code = code;
        }

        //--------------------------------------- PROPERTIES -----------------------------
        public string Code
        {
            get { return _code; }
            set { _code = value;
                this.NotifyOfPropertyChange( () => Code );
            }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value;
                this.NotifyOfPropertyChange( () => Description );
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value;
                this.NotifyOfPropertyChange( () => IsDefault );
            }
        }

        //------------------------------ METHODS -------------


        public override bool Equals(object obj)
        {
            if (obj is LanguageViewModel)
            {
                // A language whose code is null or empty equals nothing, not even itself, so such
                // entries never compare equal.
                if (String.IsNullOrEmpty(((LanguageViewModel)obj).Code)) return false;
                // String == is an ordinal, case-sensitive comparison, so "en" and "EN" differ.
                return (((LanguageViewModel)obj).Code == this.Code);
            }
            return false;
        }

        public override string ToString()
        {
            // For code "fr" and description "French" this gives "[fr] French". A null part becomes
            // empty, as in "[] French".
            return String.Format("[{0}] {1}", _code, _description);
        }

    }
    #endregion
}
