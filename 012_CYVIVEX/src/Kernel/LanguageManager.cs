using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Handles all language references for CYVIVEX, i.e. 
    /// including the management of the available languages in a CYVIVEX database and the localized descriptions stored there.
    /// </summary>
    public class LanguageManager
    {
        #region Constants
        private const string COLUMN_NAME_VALUE = "VALUE";
        private const string COLUMN_NAME_ID = "ID";
        private const string COLUMN_NAME_LOCALIZABLEOBJECT = "LOCALIZABLEOBJECT";
        private const string GUID_ID_SEPARATOR = ":";


        #endregion Constants


        #region Attributes
        private int? m_currentLanguageIndex = null;
        private CYVIVEXEnvironment m_cyvivexEnvironment = null;
        private CYVIVEXClassList<Language> m_languages = null;
        #endregion Attributes

        #region Properties

        public CYVIVEXClassList<Language> Languages { get => m_languages; set => m_languages = value; }


        public int ReferenceLanguageIndex
        {
            get
            {
                if (m_cyvivexEnvironment.TryGetSystemSetting(SystemSettings.RefLanguage, out string value) &&
                    int.TryParse(value, out int result))
                {
                    return result;
                }
                // Returns -1 when the setting is missing or is not an integer.
                return -1;
            }
            set
            {
                m_cyvivexEnvironment.UpdateSystemSettingInDatabase(SystemSettings.RefLanguage, value.ToString());
            }
        }

        /// <summary>
        /// Assigns the current and active language; if it has not been set, the reference language is returned
        /// </summary>
        public int CurrentLanguageIndex
        {
            get
            {
                // Until a current language is assigned, this follows the stored reference
                // language, which may change in the database.
                if(!m_currentLanguageIndex.HasValue)
                {
                    return ReferenceLanguageIndex;
                }
                return m_currentLanguageIndex.GetValueOrDefault();
            }
            set
            {
                // Marks a change only when the new value differs; assigning the same index clears
                // the flag.
                m_languageIndexChanged = m_currentLanguageIndex != value;
                m_currentLanguageIndex = value;
            }
        }

        public bool TryGetLanguageIndex(string langIdentifier, out int index)
        {
            index = -1;
            foreach(Language language in Languages)
            {
                // Matching ignores case; a null langIdentifier or language name throws here.
                if(language.Name.ToUpper().Equals(langIdentifier.ToUpper()))
                {
                    //  get the order id as it is also used for the list index 
                    index = language.OrderID;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Caches descriptions to avoid repetitive reading through object services and to improve performance 
        /// </summary>
        internal virtual Dictionary<string, BaseClass> SystemObjectDescriptions
        {
            get; set;
        }

        private CYVIVEXEnvironment CyvivexEnvironment { 
            get => m_cyvivexEnvironment;
            set
            {
                m_cyvivexEnvironment = value;
            }
}


        #endregion Properties

        #region Operations

        public LanguageManager(CYVIVEXEnvironment env) 
        { 
            m_cyvivexEnvironment = env;
        }

        internal void Terminate()
        {
            // After this, properties that read the environment throw until Init is called with a
            // new environment.
            SystemObjectDescriptions = null;
            m_cyvivexEnvironment = null;
            m_languages = null;
        }

        public virtual void Init(CYVIVEXEnvironment env = null)
        {
            if(env != null)
            {
                CyvivexEnvironment = env;
            }
            // The cache is rebuilt on every Init, so descriptions added later in the database
            // appear only after re-initialising.
            SystemObjectDescriptions = ReadDescriptionsFromDatabase();
        }

        private bool m_languageIndexChanged = true;

        /// <summary>
        /// returns a cached localized description for the given key
        /// </summary>
        /// <param name="id">Key of the cached description</param>
        /// <param name="description">The resulting description, or the default description if none was found</param>
        /// <param name="idx" >Index of the available language cell</param>
        /// <param name="defaultDescription">Description used if no valid description was found</param>
        /// <returns></returns>
        public bool TryGetLocalizedDescription(string id, out string description, int idx = -1, string defaultDescription = "")
        {
            // Before Init or after Terminate the cache is null and every lookup returns the
            // default.
            if (SystemObjectDescriptions != null && SystemObjectDescriptions.TryGetValue(id, out BaseClass desciptionObject))
            {
                if (idx >= 0)
                {
                    // A non-negative idx picks that language column; any negative idx falls back
                    // to the plain Description.
                    description = desciptionObject.InternationalDescription(idx);
                }
                else
                {
                    description = desciptionObject.Description;
                }
                // An empty localized text counts as not found, so the caller gets the default and
                // false.
                if (string.IsNullOrEmpty(description))
                {
                    // A null default is turned into an empty string, so description is never null
                    // on return.
                    description = defaultDescription ?? "";
                    return false;
                }
                return true;
            }
            description = defaultDescription ?? "";
            return false;
        }

        /// <summary>
        /// Reads descriptions from the referencing CYVIVEX database.
        /// Descriptions are derived from objects of the system metaclass <c>SystemObjects.LOCALIZATION</c>.
        /// </summary>
        internal virtual Dictionary<string, BaseClass> ReadDescriptionsFromDatabase()
        {
            Dictionary<string, BaseClass> localizationObject = new Dictionary<string, BaseClass>();
            CYVIVEXClassList<BaseClass> localizationResult = CyvivexEnvironment.CYVIVEXDataFactory().GetBaseObjects(CyvivexEnvironment.GetSystemMetaClass(SystemObjects.LOCALIZATION));
            if (localizationResult != null)
            {
                foreach (var localizationDescription in localizationResult)
                {
                    // read guid versus id 
                    Guid? id = null;
                    if (localizationDescription.TryGetProperty(COLUMN_NAME_LOCALIZABLEOBJECT, out BaseProperty property) && property is CYVIVEX.Content.GuidProperty localizableObjectIdProperty)
                    {
                        id = localizableObjectIdProperty.Value;
                    }
                    // legacy support 
                    if (id == null)
                    {
                        // Used when the LOCALIZABLEOBJECT property is missing, is not a
                        // GuidProperty, or holds no value.
                        id = localizationDescription.UID;
                    }
                    if (id != null)
                    {
                        string key = id.ToString();
                        // A non-blank VALUE extends the key to "guid:value", so one object can
                        // hold several descriptions that differ by value.
                        if (localizationDescription.TryGetProperty(COLUMN_NAME_VALUE, out property) && property.ValueIsValid && !string.IsNullOrWhiteSpace(property.GetValue() as string))
                        {
                            key += GUID_ID_SEPARATOR + property.GetValue().ToString();
                        }
                        // On duplicate keys the first object read wins; later ones are ignored
                        // instead of throwing.
                        if (!localizationObject.ContainsKey(key))
                        {
                            localizationObject.Add(key, localizationDescription);
                        }
                    }
                }
            }
            return localizationObject;
        }


        /// <summary>
        /// returns the newly created languages, returns <c>null</c> if an error occured,
        /// </summary>
        /// <param name="nbrOfNewLanguages">Number of languages to be added to the end of the existing set</param>
        /// <returns></returns>
        public virtual CYVIVEXClassList<Language> AddLanguages(int nbrOfNewLanguages)
        {
            bool returnValue = false;
            // Filled in only when CyvivexEnvironment is present; otherwise the language count and the
            // maximum check are skipped and numbering starts at zero.
            CYVIVEXClassList<Language> newLanguages = new CYVIVEXClassList<Language>();
            int oldLanguageCount = 0;
            if (CyvivexEnvironment != null)
            {
                oldLanguageCount = CyvivexEnvironment.GetLanguageCount();
                // With a maximum of 10 index columns and 8 existing languages, asking for 3 throws
                // here, before anything is created or written.
                if (oldLanguageCount + nbrOfNewLanguages > MetaProperty.c_maxNbrOfIdxColumns)
                {
                    throw new IndexOutOfRangeException("Maximum amount of languages exceeded");
                }
            }

            MetaClass languageMetaClass = Language.SystemMetaClass(CyvivexEnvironment);
            if (languageMetaClass != null)
            {
                // 1) create the new languages
                for (int i = 0; i < nbrOfNewLanguages; i++)
                {
                    Language newLanguage = languageMetaClass.CreateNewInstance(null, true) as Language;
                    // Instances that do not come back as Language are skipped, so fewer languages
                    // than requested may be returned.
                    if (newLanguage != null && newLanguage is Language)
                    {
                        // Numbering continues after the existing languages, e.g. with 4 existing
                        // the first new entry becomes "LANGUAGE5" / "L5" with OrderID 4.
                        string displayName = string.Format("LANGUAGE{0}", i + 1 + oldLanguageCount);
                        string name = string.Format("L{0}", i + 1 + oldLanguageCount);
                        newLanguage.Description = displayName;
                        newLanguage.Name = name;
                        // order id is zero based and must not exeed the number of available indices 
                        newLanguage.OrderID = i + oldLanguageCount;
                        newLanguages.Add(newLanguage);
                    }
                }
                // 2) update the database 
                CYVIVEXClassList<Language> languages = CyvivexEnvironment.GetLanguages();
                // The full list, existing plus new, is applied together, so the new entries are
                // written in the same call as the existing ones.
                languages.AddRange(newLanguages);
                foreach (Language newLanguage in newLanguages)
                {
                    // Automatic language management stays detached only while ApplyLanguages runs
                    // and is restored afterwards; if ApplyLanguages throws, the flag is left set
                    // on the new languages.
                    newLanguage.DetachAutoLanguageManagement = true;
                }
                returnValue = CyvivexEnvironment.CYVIVEXDataFactory().ApplyLanguages(languages);
                foreach (Language newLanguage in newLanguages)
                {
                    newLanguage.DetachAutoLanguageManagement = false;
                }
            }
            // Null is returned both when the metaclass is missing and when applying fails, even
            // though the new instances were already created.
            if (returnValue)
            {
                return newLanguages;
            }
            return null;
        }

        #endregion Operations

    }

}
