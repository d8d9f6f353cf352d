/*
 * Stores one value per language at the index of that language, using the current language from
 * Environment to pick the slot. Language -1 bypasses the slots and uses the plain base value.
 * Reads fall back to the reference language when the current text is empty. Writes copy a
 * non-empty value into the reference slot while that slot is still empty.
 */
using System;
using System.Linq;
using System.Reflection;
using CYVIVEX.Kernel;

namespace CYVIVEX.Content
{
    internal class MultiLanguageProperty<GenType> : Property<GenType>
    {
        /// <summary>
        /// Stays -1 until SetLanguages runs in init mode.
        /// </summary>
        private int m_lastInitIndex = -1;

        /// <summary>
        /// Only takes effect in init mode; for example, languageCount 3 marks index 2 as the last
        /// initialised slot.
        /// </summary>
        public virtual void SetLanguages(int languageCount)
        {
            if (InitModeActive)
                m_lastInitIndex = languageCount - 1;
        }

        protected override int LastInintializedIndex()
        {
            return Math.Max(base.LastInintializedIndex(), m_lastInitIndex);
        }

        internal override GenType Value
        {
            // A null slot returns default without any fallback; an empty one, e.g. "" in language
            // 2, yields the reference language's value instead.
            get
            {
                GenType result;
                int curLanguage = Environment.GetCurrentLanguage();
                if (curLanguage == -1)
                {
                    result = base.Value;
                }
                else
                {
                    result = GetIndexValue(curLanguage);
                    if (result == null)
                        return default(GenType);
                    if (result.ToString().Length == 0)
                        result = GetIndexValue(Environment.GetReferenceLanguage());
                }
                return result;
            }
            set
            {
                int curLanguage = Environment.GetCurrentLanguage();
                if (curLanguage == -1)
                    base.Value = value;
                else
                    SetIndexValue(curLanguage, value);
            }
        }

        /// <summary>
        /// Null becomes "" when GenType accepts a string, so text properties read as empty rather
        /// than null.
        /// </summary>
        protected override GenType InternalGetDataValue(int index)
        {
            object result = base.InternalGetDataValue(index);
            if (result == null && typeof(GenType).IsAssignableFrom(typeof(String)))
                result = "";
            return (GenType)result;
        }

        /// <summary>
        /// An out-of-range index raises assertion 10050 and writes nothing. The recursive copy ends
        /// at once because the reference slot is now non-empty; for example, setting "Haus" at
        /// index 1 while reference slot 0 is empty fills both slots.
        /// </summary>
        public override void SetIndexValue(int index, GenType value)
        {
            if (index > MaxIndex || index < 0)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10050, this);
                return;
            }
            base.SetIndexValue(index, value);
            if (!Locked && value != null && value.ToString().Length > 0)
            {
                int refLang = Environment.GetReferenceLanguage();
                GenType refStr = GetIndexValue(refLang);
                if (refStr == null || refStr.ToString().Length == 0)
                    SetIndexValue(refLang, value);
            }
        }

        /// <summary>
        /// Values that are neither null nor a GenType are ignored.
        /// </summary>
        internal override void SetValue(object value)
        {
            if (value is GenType || value == null)
                if (Environment.GetCurrentLanguage() == -1)
                    base.SetValue(value);
                else
                    SetIndexValue(Environment.GetCurrentLanguage(), (GenType)value);
        }

        /// <summary>
        /// True only when both the reference and the current language slots are null.
        /// </summary>
        public override bool IsNull()
        {
            return IsNull(Environment.GetReferenceLanguage()) && IsNull(Environment.GetCurrentLanguage());
        }
    }
}
