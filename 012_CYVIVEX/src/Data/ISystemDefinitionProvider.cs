/*
 * Per-module source of system definitions: reports the module ID and the versions it supports, and
 * hands out the definitions for a chosen version.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Data
{
    public interface ISystemDefinitionProvider
    {
        Guid ModuleID { get; }

        bool SupportsHigherVersion(System.Version version);

        bool SupportsVersion(System.Version version);

        List<System.Version> GetSupportedVersions();

        ISystemDefinitions GetSystemDefinitions(System.Version version);

        System.Version GetHighestSupportedVersion();
    }
}
