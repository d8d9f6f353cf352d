/*
 * Defines a hierarchy filter preset: the property settings, the ids of filterable objects and
 * folder objects, and several flags, serialized to XML under the element names given by the
 * attributes. Load tries four files in order: first the profile's own preset and then
 * "default.hfpreset" in the local project database folder, then the same two names in roaming
 * storage. It deserializes the first one that returns data. Store writes only to the local
 * location, using the profile-derived name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Library.Classes.Utils;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility.Utils;

namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterPreset
    {
        private static readonly string FILEEXT_PRESET = ".hfpreset";

        public HierarchyFilterPreset()
        {
            Settings = new List<HierarchyFilterSetting>();
        }

        /// <summary>
        /// Returns null when storage is missing, when none of the four candidates yields data, or
        /// when any step throws, deserialization included.
        /// </summary>
        public static HierarchyFilterPreset Load()
        {
            if (Kernel.Kernel.LocalStorage != null)
            {
                try
                {
                    byte[] data = null;

                    var uri = GetPresetUri();
                    // A null uri skips the read, leaving data null so that the next fallback runs.
                    data = uri == null ? null : TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Restore(uri));

                    if (data == null)
                    {
                        uri = GetPresetUri("default.hfpreset");
                        data = uri == null ? null : TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Restore(uri));
                    }

                    if (data == null)
                    {
                        // try to load settings from Roaming
                        uri = GetPresetUriRoaming();
                        data = uri == null ? null : TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Restore(uri));
                    }

                    if (data == null)
                    {
                        // try to load settings from Roaming
                        uri = GetPresetUriRoaming("default.hfpreset");
                        data = uri == null ? null : TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Restore(uri));
                    }

                    return data == null ? null : XMLHelper.Deserialize<HierarchyFilterPreset>(data);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// The file name is the profile's Project, or its Name when Project is null, plus
        /// ".hfpreset". The folder is always built from Project.
        /// </summary>
        public static void Store(HierarchyFilterPreset preset)
        {
            var hfSettingsXML = XMLHelper.Serialize(preset);
            TaskUtils.RunSync(() =>
            {
                var profile = Kernel.Kernel.ApplicationSettings.CurrentProfile;
                var profName = profile.Project ?? profile.Name;

                return Kernel.Kernel.LocalStorage.Save(hfSettingsXML, profName + FILEEXT_PRESET,
                    Kernel.Kernel.LocalStorage.CombinePath("Databases", Kernel.Kernel.ApplicationSettings?.CurrentProfile?.Project));
            });
        }

        /// <summary>
        /// A given profileName is used as the whole file name with no extension added. Otherwise
        /// the name is the profile's Project or Name plus ".hfpreset". The result is null when
        /// storage returns no URI.
        /// </summary>
        private static Uri GetPresetUri(string profileName = null)
        {
            var pName = TaskUtils.RunSync(() =>
            {
                var profile = Kernel.Kernel.ApplicationSettings.CurrentProfile;
                var profName = profile.Project ?? profile.Name;

                return Kernel.Kernel.LocalStorage?.GetFileURI(profileName != null ? profileName : profName + FILEEXT_PRESET, Kernel.Kernel.LocalStorage.CombinePath("Databases", Kernel.Kernel.ApplicationSettings?.CurrentProfile?.Project));
            });

            return pName == null ? null : new Uri(pName);
        }

        /// <summary>
        /// Uses the same naming as GetPresetUri, but asks roaming storage and passes an empty
        /// folder.
        /// </summary>
        private static Uri GetPresetUriRoaming(string profileName = null)
        {
            var pName = TaskUtils.RunSync(() =>
            {
                var profile = Kernel.Kernel.ApplicationSettings.CurrentProfile;
                var profName = profile.Project ?? profile.Name;

                return Kernel.Kernel.LocalStorage?.GetFileURI(profileName != null ? profileName : profName + FILEEXT_PRESET, "", StorageType.Roaming);
            });

            return pName == null ? null : new Uri(pName);
        }

        /// <summary>
        /// Actual hash of filter preset
        /// </summary>
        [XmlIgnore]
        public int? FilterHash
        {
            // Returning null for an empty list also matters because Aggregate without a seed
            // throws on an empty sequence.
            get
            {
                return Settings.Count == 0 ? null : CalculateHash();
            }
        }

        /// <summary>
        /// Use hierarchy filter classification to decide if filters are activated
        /// </summary>
        [XmlElement("IgnoreClassification")]
        public bool IgnoreClassification { get; set; }

        [XmlArray("HierarchyFilterSettings"), XmlArrayItem("HierarchyFilterSetting")]
        public List<HierarchyFilterSetting> Settings { get; set; }

        /// <summary>
        /// Unlike Settings, this list and the folder list below are not created by the constructor,
        /// so they stay null until set or deserialized.
        /// </summary>
        [XmlArray("HierarchyFilterableObjects"), XmlArrayItem("Id")]
        public List<Guid> HierarchyFilterableObjects { get; set; }


        [XmlArray("HierarchyFilterableFolderObjects"), XmlArrayItem("Id")]
        public List<Guid> HierarchyFilterableFolderObjects { get; set; }


        [XmlElement("IgnoreBranchDownload")]
        public bool IgnoreBranchDownload { get; set; }

        [XmlElement("FiltersActivated")]
        public bool FiltersActivated { get; set; }


        /// <summary>
        /// The property names are sorted, joined with "|" and hashed with GetStableHashCode. For
        /// example, settings named "B" then "A" give the string "A|B", so the result ignores
        /// setting order, descriptions and levels.
        /// </summary>
        private int CalculateHash()
        {
            return Settings.OrderBy(s => s.PropertyName).Select(s => s.PropertyName).Aggregate((i, j) => (i + "|" + j)).GetStableHashCode();
        }
    }
}
