/*
 * Base for system definitions. Subclasses must supply the schema Version and the four lists of
 * system classifications, meta-classes, meta-properties and selective lists. The remaining hooks
 * do nothing by default and SystemRuntypeName returns null, so a subclass overrides only the steps
 * it needs.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    public abstract class SystemDefinitionsBase : ISystemDefinitions
    {
        public abstract Version Version
        {
            get;
        }

        public abstract CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment);

        public abstract CYVIVEXClassList<MetaClass> DefineSystemMetaClasses(CYVIVEXEnvironment environment);

        public abstract CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment);

        public abstract CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment);
        
        public virtual void DefineDefaultSystemStrings(CYVIVEXEnvironment environment)
        {
        }

        public virtual void InitializeSystemContent(CYVIVEXEnvironment environment)
        {
        }

        /// <summary>
        /// previousVersion is the schema version before the update, so overrides can choose steps
        /// by comparing it with CYVIVEXDatabaseVersions values.
        /// </summary>
        public virtual void PostProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment)
        {
        }

        /// <summary>
        /// Counterpart of PostProcessDatabaseUpdate, taking the same previousVersion argument; the
        /// base does nothing.
        /// </summary>
        public virtual void PreProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment)
        {
        }

        /// <summary>
        /// The default gives no runtype name for any metaClass; overrides return a name only for
        /// the classes they handle.
        /// </summary>
        public virtual string SystemRuntypeName(MetaClass metaClass)
        {
            return null;
        }

        public virtual void UpdateSystemContent(CYVIVEXEnvironment environment)
        {
        }
        
    }
}
