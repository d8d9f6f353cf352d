/*
 * System definitions for one version that define default strings, system meta classes, meta
 * properties, selective lists and classifications for an environment, set up or update system
 * content, give runtime type names for meta classes, and run steps before and after a database
 * update, given the version the database had before.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    public interface ISystemDefinitions
    {
        Version Version { get; }

        void DefineDefaultSystemStrings(CYVIVEXEnvironment environment);

        CYVIVEXClassList<MetaClass> DefineSystemMetaClasses(CYVIVEXEnvironment environment);

        CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment);

        CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment);

        CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment);

        void InitializeSystemContent(CYVIVEXEnvironment environment);

        void UpdateSystemContent(CYVIVEXEnvironment environment);

        string SystemRuntypeName(MetaClass metaClass);

        void PreProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment);

        void PostProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment);
    }
}
