/*
 * A named list of filter rules serialized to XML. The IsDefault flag marks the profile that
 * HierarchyFilterConfiguration.CurrentProfile prefers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CYVIVEX.Library.Classes.Utils;

namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterRulesProfile
    {
        public HierarchyFilterRulesProfile()
        {
            Rules = new List<HierarchyFilterRule>();
        }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("IsDefault")]
        public bool IsDefault { get; set; }

        [XmlArray("HierarchyFilterRules"), XmlArrayItem("HierarchyFilterRule")]
        public List<HierarchyFilterRule> Rules { get; set; }

        /// <summary>
        /// FileName is not serialized, so it stays null after deserialization until it is set.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }
    }
}
