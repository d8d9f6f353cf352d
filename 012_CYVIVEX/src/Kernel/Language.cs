/*
 * Represents a language record ordered by OrderID, with a reference-language flag and a date-time
 * format read from its system properties. Saving it keeps the environment's language list in step:
 * a deleted language leaves the list, a new one joins it, and the list is applied to the data
 * factory again. DetachAutoLanguageManagement turns that sync off.
 */
using System.Collections.Generic;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class Language : ContentClass
    {
        /// <summary>
        /// Index of the seeded system languages in the environment's language list (and so in
        /// multi-language values): English, German.
        /// </summary>
        public enum LanguageCode
        {
            English = 0,
            German = 1
        }

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment != null ? environment.GetSystemMetaClass(SystemObjects.LANGUAGE) : null;
        }

        public virtual int OrderID
        {
            get
            {

                // A missing ORDER property reads as -1, so such languages sort first. The setter
                // does nothing when the property is missing.
                if (TryGetSystemProperty(SystemStrings.ORDER, typeof(Property<int>), out BaseProperty value))
                {
                    return ((Property<int>)value).Value;
                }
                return -1;
            }
            set
            {
                if (TryGetSystemProperty(SystemStrings.ORDER, typeof(Property<int>), out BaseProperty property))
                {
                    ((Property<int>)property).Value = value;
                }
            }
        }

        public virtual bool IsReferenceLanguage
        {
            get
            {
                return TryGetSystemProperty(SystemStrings.REFERENCELANG, typeof(Property<bool>), out BaseProperty reference) && ((Property<bool>)reference).Value;
            }
        }

        public override int CompareTo(object obj)
        {
            if (obj is Language)
            {
                return CompareTo((Language)obj);
            }
            return base.CompareTo(obj);
        }

        public int CompareTo(Language obj)
        {
            // Languages sort by OrderID alone, so equal IDs compare as equal.
            return OrderID.CompareTo(obj.OrderID);
        }

        public virtual string DateTimeFormatString
        {
            get
            {

                if (TryGetSystemProperty(SystemStrings.DATETIMEFORMAT, typeof(Property<string>), out BaseProperty value))
                {
                    return ((Property<string>)value).Value;
                }
                return "";
            }
            set
            {
                if (TryGetSystemProperty(SystemStrings.DATETIMEFORMAT, typeof(Property<string>), out BaseProperty property))
                {
                    ((Property<string>)property).Value = value;
                }
            }
        }


        /// <summary>
        /// Set to true to save a language without touching the environment's list.
        /// </summary>
        public bool DetachAutoLanguageManagement { get; set; } = false;

        protected override void OnSaved()
        {
            base.OnSaved();
            // Auto management of environment language list

            if (!DetachAutoLanguageManagement)
            {
                // With no list from the language manager a new list is used. Only this language is
                // then applied, or none when it was deleted.
                CYVIVEXClassList<Language> ll = Environment.LanguageManager.Languages ?? new CYVIVEXClassList<Language>();
                if (IsDeleted)
                {
                    if (ll.Contains(this))
                    {
                        ll.Remove(this);
                    }
                }
                else
                {
                    if (!ll.Contains(this))
                    {
                        ll.Add(this);
                    }
                }
                // Applied after every save, even when the list did not change.
                Environment.CYVIVEXDataFactory().ApplyLanguages(ll);


            }
        }
    }
}
