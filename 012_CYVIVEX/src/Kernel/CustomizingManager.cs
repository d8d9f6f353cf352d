using System;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Customizing manager for binaries deployed on the file system: the assemblies of a customizing
    /// are taken from the server's customizing folder (where deployment puts them) into the local copy folder.
    /// </summary>
    public class CustomizingManager : AbstractCustomizingManager
    {
        public CustomizingManager(CYVIVEXEnvironment environment, bool useUICustomizing) : base(environment, useUICustomizing) { }

        /// <summary>
        /// Copies the customizing assembly (and the UI assembly when UI customizing is used) from the server;
        /// symbols are copied as well when forced.
        /// </summary>
        protected override bool CopyAssembliesToLoalShare(CustomizingClass customizing, Version version, bool forced)
        {
            if (customizing == null || FileSystem == null)
            {
                return false;
            }
            bool result = FileSystem.CopyAssembliesToLocalCopyFolder(FileSystem.CustomizingPath, customizing.AssemblyFile, null, true, forced);
            if (result && UseUICustomzing)
            {
                result = FileSystem.CopyAssembliesToLocalCopyFolder(FileSystem.CustomizingPath, customizing.AssemblyUIFile, null, true, forced);
            }
            return result;
        }
    }
}
