/*
 * Holds one text per language in the inherited m_text array, indexed by language ID. Lookups go
 * through one range check that yields null for a missing array or a bad index. Initialized reports
 * whether any language actually has text.
 */
using System;

namespace CYVIVEX.Service
{
    [Serializable]
    public class MetaDefsMultiLangText : MetaDefsMultiStrings
    {
        public MetaDefsMultiLangText(Guid id, 
                                     string[] values) : 
                    base(id, values) 
        {}

        #region Helper
        /// <summary>
        /// False when no array is set or the index lies outside 0..Length-1; with three entries,
        /// index 3 or -1 both fail.
        /// </summary>
        private bool LanguageIDIsOK(int languageID)
        {
            if (m_text == null)
            {
                return false;
            }

            if (languageID < 0 || languageID >= m_text.Length)
            {
                return false;
            }

            return true;
        }   
        #endregion

        #region public
        public virtual string GetText(int languageID)
        {
            if (LanguageIDIsOK(languageID))
            {
                return m_text[languageID];
            }
            return null;
        }
        /// <summary>
        /// Returns true at the first entry that is neither null nor empty; no array, or an array of
        /// only nulls and empty strings, counts as uninitialized.
        /// </summary>
        public virtual bool Initialized()
        { 
            if (m_text != null)
            {
                foreach (string s in m_text)
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        return true;
                    }
                }
            }
            return false;
        } 
        #endregion
    }
}
