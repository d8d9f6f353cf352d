/*
 * Stores icon images and script code on CYVIVEX content objects through string system properties.
 * DisplayData keeps the icon as Base64 text in the ICON property. SetIconImageByteArray encodes
 * bytes into value slot 0, IconImageByteArray decodes them back, and IconImage turns those bytes
 * into a System.Drawing image. DisplayDataMetaClass keeps four code fragments in one CODE property
 * and compresses them unless the environment passes a minimum-version check. Icon adds a lookup of
 * its own system metaclass and a UID test. Conversion failures are logged with numeric codes and
 * swallowed rather than thrown.
 */
using System;
using CYVIVEX.Kernel;
using System.Drawing;

namespace CYVIVEX.Display
{
    public class DisplayData: CYVIVEX.Content.ContentClass
    {
        /// <summary>
        /// Returns the environment's DISPLAYDATA system metaclass, or null when no environment is
        /// given.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.GetSystemMetaClass(SystemObjects.DISPLAYDATA);
            return null;
        }

        public string Icon
        {
            // Returns the ICON property's value as text, or null when the object has no such
            // property or its value is null.
            get
            {
                CYVIVEX.Kernel.BaseProperty bp = null;
                if (this.TryGetSystemProperty(SystemStrings.ICON, typeof(Content.Property<string>), out bp))
                {
                    object pValue = bp.GetValue();
                    if (pValue != null) return pValue.ToString();
                }
                return null;
            }
            // Writes the value as given, with no Base64 encoding, and does nothing when the object
            // has no ICON property.
            set
            {
                CYVIVEX.Kernel.BaseProperty bp = null;
                if (this.TryGetSystemProperty(SystemStrings.ICON, typeof(Content.Property<string>), out bp))
                {
                    bp.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Stores the bytes as Base64 text in value slot 0 of ICON, and a null array sets that slot
        /// to null. Nothing happens without an ICON property.
        /// </summary>
        public virtual void SetIconImageByteArray(byte[] iconImage)
        {
            CYVIVEX.Content.Property<string> pValue = null;

            if (this.TryGetSystemProperty<CYVIVEX.Content.Property<string>>(SystemStrings.ICON, typeof(CYVIVEX.Content.Property<string>), out pValue))
            {
                try
                {
                    string data = null;

                    if (iconImage != null) data = Convert.ToBase64String(iconImage);

                    pValue.SetValue(0, data);
                }
                catch (Exception ex)
                {
                    // Failures are logged under code 204 and swallowed, so the caller sees no
                    // error.
                    CYVIVEXKernel.LogException(204, this, ex);
                }
            }
        }
        /// <summary>
        /// Reads slot 0 of ICON and Base64-decodes it, so a stored "AQID" yields the three bytes 1,
        /// 2 and 3. Returns null when the property is missing, the slot is null or empty, or
        /// decoding fails.
        /// </summary>
        public virtual byte[] IconImageByteArray()
        {
            string data = "";
            BaseProperty pp = null;
            if (this.TryGetSystemProperty(SystemStrings.ICON, typeof(CYVIVEX.Content.Property<string>), out pp))
            {
                try
                {
                    if (pp.GetValue(0) != null)
                    {
                        data = pp.GetValue(0).ToString();
                        // An empty string would decode to a zero-length array, so it is skipped
                        // here and the method returns null instead.
                        if (data.Length > 0) return Convert.FromBase64String(data);
                    }
                }
                catch (Exception ex)
                {
                    // Invalid Base64 text ends up here; it is logged under code 205 and the method
                    // returns null.
                    CYVIVEXKernel.LogException(205, this, ex);
                }
            }
            return null;
        }
        /// <summary>
        /// Builds an image from the decoded icon bytes. Returns null when there are no bytes or
        /// they do not form a readable image, and logs the second case under code 206.
        /// </summary>
        public virtual Image IconImage()
        {
            byte[] data = IconImageByteArray();

            if (data != null)
            {
                try
                {
                    return Image.FromStream(new System.IO.MemoryStream(data));
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(206, this, ex);
                }
            }

            return null;
        }
    }
    /// <summary>
    /// Keeps four script fragments in the single CODE system property. Event code goes in the
    /// property's default value, and the other fragments go in value slots chosen by CodeIndex.
    /// </summary>
    public class DisplayDataMetaClass : DisplayData
    {
        /// <summary>
        /// Looks up CODE as a string property. When the object lacks it, the method returns false
        /// with a null out value, and the callers then do nothing.
        /// </summary>
        private bool GetCodeProperty(out Content.Property<string> codeProperty)
        {
            CYVIVEX.Kernel.BaseProperty bp = null;
            codeProperty = null;
            if (this.TryGetSystemProperty(SystemStrings.CODE, typeof(CYVIVEX.Content.Property<string>), out bp))
            {
                codeProperty = (CYVIVEX.Content.Property<string>)bp;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Reads one fragment. EventCode uses the parameterless GetValue, and every other fragment
        /// uses its enum number as the slot index, so MetaPropertyCode reads slot 2.
        /// </summary>
        private string GetCode(CodeIndex codeFragment)
        {
            Content.Property<string> codeProperty = null;
            if (GetCodeProperty(out codeProperty))
            {
                string data = null;
                if (codeFragment == CodeIndex.EventCode)
                    data = (string)codeProperty.GetValue();
                else
                {
                    int index = Convert.ToInt32(codeFragment);
                    data = (string)codeProperty.GetValue(index);
                }

                // Null and empty stored text both come back as an empty string, never null, and
                // skip decompression.
                if (string.IsNullOrEmpty(data)) return string.Empty;
                // When the environment meets the V211_CodePropertyType requirement, the text is
                // stored plain and returned as is. Otherwise it is held compressed and must be
                // decompressed.
                if (Environment.CheckMinimumVersionRequirement(CYVIVEX.Data.CYVIVEXDatabaseVersions.V211_CodePropertyType)) return data;

                return StringUtility.DecompressString(data);
            }
            return string.Empty;
        }
        /// <summary>
        /// Works in reverse of GetCode: it compresses unless the same V211_CodePropertyType check
        /// passes, then writes to the default value or to the enum's slot. Both methods must use
        /// the same test, or the stored text would not round-trip.
        /// </summary>
        private void SetCode(CodeIndex codeFragment, string code)
        {
            Content.Property<string> codeProperty = null;
            if (GetCodeProperty(out codeProperty))
            {
                string data = code;
                if (!Environment.CheckMinimumVersionRequirement(CYVIVEX.Data.CYVIVEXDatabaseVersions.V211_CodePropertyType))
                {
                    data = StringUtility.CompressString(code);
                }

                if (codeFragment == CodeIndex.EventCode)
                    codeProperty.SetValue(data);
                else
                {
                    int index = Convert.ToInt32(codeFragment);
                    codeProperty.SetValue(index, data);
                }
            }
        }
        public string EventCode
        {
            get
            {
                return GetCode(CodeIndex.EventCode);
            }
            set
            {
                SetCode(CodeIndex.EventCode, value);
            }
        }
        public string MethodCode
        {
            get { return GetCode(CodeIndex.MethodCode); }
            set { SetCode(CodeIndex.MethodCode, value); }
        }
        public string MetaPropertyCode
        {
            get { return GetCode(CodeIndex.MetaPropertyCode); }
            set { SetCode(CodeIndex.MetaPropertyCode, value); }
        }
        public string CustomCode
        {
            get { return GetCode(CodeIndex.CustomCode); }
            set { SetCode(CodeIndex.CustomCode, value); }
        }
        /// <summary>
        /// The values double as slot numbers in CODE; -1 marks the default value and is never used
        /// as an index.
        /// </summary>
        private enum CodeIndex
        {
            EventCode = -1,
            MethodCode = 0,
            CustomCode = 1,
            MetaPropertyCode = 2
        }
    }

    public class Icon : DisplayData
    {
        /// <summary>
        /// Hides DisplayData.SystemMetaClass, so the static type named at the call site decides
        /// whether DISPLAYDATA or ICON is returned.
        /// </summary>
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.GetSystemMetaClass(SystemObjects.ICON);
            return null;
        }

        /// <summary>
        /// True only when the metaclass's UID equals METACLASS_UID; a null metaclass gives false.
        /// </summary>
        public static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
                return metaClass.UID.Equals(METACLASS_UID);
            return false;
        }

        private static Guid METACLASS_UID = new Guid("b2be7eee-1eef-4072-8c1f-20d6ce214010");

        /// <summary>
        /// Reads slot 0 of the property named "ICON" as a string and returns null when that value
        /// cannot be read.
        /// </summary>
        public virtual string CUSTOMICON
        {
            get
            {
                string customicon;
                if (TryGetPropertyValue("ICON", 0, out customicon))
                    return customicon;
                return null;
            }
        }
    }
}
