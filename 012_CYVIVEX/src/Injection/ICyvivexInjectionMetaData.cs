using System;
using System.ComponentModel;

namespace CYVIVEX.Injection
{
    /// <summary>
    /// Export metadata of a plugin. ID, Version and Type are required; a missing minimum version or
    /// target application puts no restriction on the plugin.
    /// </summary>
    public interface ICyvivexInjectionMetaData
    {
        /// <summary>
        /// Identifies the plugin; of several exports with one ID only the highest Version is used.
        /// </summary>
        String ID { get; }

        int Version { get; }

        /// <summary>
        /// The implementing type.
        /// </summary>
        Type Type { get; }

        [DefaultValue(null)]
        String MinimumKernelVersion { get; }

        [DefaultValue(null)]
        String MinimumDatabaseVersion { get; }

        [DefaultValue(TargetApplication.None)]
        TargetApplication TargetApplication { get; }
    }
}
