/*
 * Data holders for module version upgrades: module identity, and incompatible, chosen and
 * available versions per module.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.UI.VersionUpgrade
{
    public class ModuleInfo
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public Version Version { get; set; }
    }

    public class ModuleVersionIncompatibilities
    {
        /// <summary>
        /// ModuleInfo keys compare by reference, because that class overrides neither Equals nor
        /// GetHashCode.
        /// </summary>
        public Dictionary<ModuleInfo, Version> IncompatibleVersionPerModule { get; set; }
    }

    public class ModuleUpgradeDecisions
    {
        public Dictionary<Guid, Version> DesignatedVersionsPerModule { get; set; }
    }

    public class ModuleUpgradeOptions
    {
        public Dictionary<ModuleInfo, List<Version>> AvailableVersionsPerModule { get; set; }
    }
}
