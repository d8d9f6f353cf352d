/*
 * Holds a filter preset and a list of rule profiles, and picks the active profile from that list.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterConfiguration
    {
        public HierarchyFilterPreset Preset { get; set; }

        /// <summary>
        /// Returns the first profile marked IsDefault, or else the first profile in the list. For
        /// example, three profiles with only the second marked gives the second. The result is null
        /// when Profiles is null or empty.
        /// </summary>
        public HierarchyFilterRulesProfile CurrentProfile
        {
            get
            {
                var profile = Profiles?.FirstOrDefault(p => p.IsDefault);

                if (profile == null && Profiles != null && Profiles.Count > 0)
                {
                    return Profiles.FirstOrDefault();
                }

                return profile;
            }
        }

        public List<HierarchyFilterRulesProfile> Profiles { get; set; } = new List<HierarchyFilterRulesProfile>();
    }
}
