using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel.ACM
{
    /// <summary>
    /// Base class for presets and shared presets; its settings are the preset setting objects that
    /// reference it.
    /// </summary>
    public class RootPreset : RestrictedContent
    {
        /// <summary>
        /// <see cref="RootPreset"/> system metaclass check.
        /// </summary>
        /// <param name="metaClass">The meta class check.</param>
        /// <returns>
        /// True if this meta class is a <see cref="RootPreset"/> system meta class, otherwise false.
        /// </returns>
        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
            {
                // Compares against the fixed RootPreset metaclass UID only, so a derived metaclass
                // does not match.
                return metaClass.UID.Equals(METACLASS_UID);
            }
            return false;
        }

        /// <summary>
        /// The <see cref="Settings"/> of this preset.
        /// </summary>
        /// <value>
        /// The preset settings. Will always return a list. Contains empty list if no settings present.
        /// </value>
        public virtual CYVIVEXClassList<PresetSetting> Settings
        {
            get
            {
                // A new list is built on every access, so changes to the returned list are not
                // stored.
                CYVIVEXClassList<PresetSetting> presetSettings = new CYVIVEXClassList<PresetSetting>();
                MetaClass presetSettingMC = PresetSetting.SystemMetaClass(Environment);
                if (presetSettingMC != null)
                {
                    presetSettings.AddRange(this.ReferencedByObjects(presetSettingMC).OfType<PresetSetting>());
                }
                return presetSettings;
            }
        }

        private static Guid METACLASS_UID = new Guid("7944C44A-E387-4D02-A8EB-047668EC528B");
    }
}
