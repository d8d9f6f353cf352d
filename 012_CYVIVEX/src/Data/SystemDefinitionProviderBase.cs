/*
 * Indexes the supplied definitions by their Version in a dictionary, then answers version queries
 * from its sorted keys and looks up definitions by exact version; subclasses supply only ModuleID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Data;

namespace CYVIVEX.Data
{
    /// <inheritDoc />
    public abstract class SystemDefinitionProviderBase : ISystemDefinitionProvider
    {
        private Dictionary<Version, ISystemDefinitions> versions;

        public SystemDefinitionProviderBase(params ISystemDefinitions[] supportedVersions) : this(new List<ISystemDefinitions>(supportedVersions))
        {
        }

        public SystemDefinitionProviderBase(List<ISystemDefinitions> supportedVersions)
        {
            versions = new Dictionary<Version, ISystemDefinitions>();
            // Dictionary.Add throws ArgumentException if two definitions share a Version.
            supportedVersions.ForEach(v => versions.Add(v.Version, v));
        }

        public abstract Guid ModuleID { get; }

        /// <inheritDoc />
        public List<Version> GetSupportedVersions()
        {
            var vs = new List<Version>(versions.Keys);
            // Version sorts ascending, so the highest version ends up last.
            vs.Sort();
            return vs;
        }

        /// <inheritDoc />
        public Version GetHighestSupportedVersion()
        {
            // Last throws InvalidOperationException when no versions were supplied.
            return GetSupportedVersions().Last();
        }

        /// <inheritDoc />
        public bool SupportsHigherVersion(Version version)
        {
            return GetHighestSupportedVersion().CompareTo(version) > 0;
        }
        /// <inheritDoc />
        public bool SupportsVersion(Version version)
        {
            return GetSupportedVersions().Any(v => v.CompareTo(version) >= 0 && v.Major == version.Major && v.Minor == version.Minor && v.Build == version.Build);
        }

        /// <inheritDoc />
        public ISystemDefinitions GetSystemDefinitions(Version version)
        {
            // Exact-key lookup, so a version accepted by SupportsVersion can still return null
            // here.
            return !versions.ContainsKey(version) ? null : versions[version];
        }
    }
}
