/*
 * Selects a customizing version from the database, stages its assemblies on disk and loads them.
 * SetCustomizingAssembly picks either a forced version or the latest released one for the kernel
 * version. It fills the local copy folder through the abstract CopyAssembliesToLoalShare when
 * files are missing, then copies them into a per-version subfolder of the local versions folder,
 * and LoadLocalAssemblies loads them from there. CurrentCustomizing is a lazily filled,
 * lock-guarded cache that both loading and version properties read. Static helpers convert between
 * Version and "major.minor.revision" text, always with build 0, and Terminate drops all shared
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Subclasses supply only the copy step from shared storage; query, staging and loading logic
    /// live here and can be overridden.
    /// </summary>
    public abstract class AbstractCustomizingManager
    {
        protected CYVIVEXEnvironment CyvivexEnvironment { get; private set; }
        protected bool UseUICustomzing { get; private set; }

        /// <summary>
        /// Backing cache for CurrentCustomizing; null means "not yet resolved" and causes a fresh
        /// database query on the next read.
        /// </summary>
        private CustomizingClass m_currentCustomizing;

        /// <summary>
        /// Environment is mandatory because FileSystem, queries and system strings are all reached
        /// through it.
        /// </summary>
        public AbstractCustomizingManager(CYVIVEXEnvironment environment, bool useUICustomizing)
        {
            if (environment == null)
                throw new ArgumentNullException("Exception must not be null");

            this.CyvivexEnvironment = environment;
            this.UseUICustomzing = useUICustomizing;
        }

        public virtual IFileSystem FileSystem
        {
            get { return this.CyvivexEnvironment.FileSystem; }
        }

        /// <summary>
        /// Clears the environment, so afterwards FileSystem and every path or query member that
        /// goes through it fails; the instance is not meant to be used again.
        /// </summary>
        internal void Terminate()
        {
            this.CyvivexEnvironment = null;
            this.m_currentCustomizing = null;
            this.CustomizingAssembly = null;
            this.CustomizingUIAssembly = null;
        }

        //External assemblies required by the session class
        public virtual Assembly      CustomizingAssembly   { get; internal set; }
        public virtual Assembly      CustomizingUIAssembly { get; internal set; }

        /// <summary>
        /// Both assemblies are cleared first so a failed load leaves nulls rather than assemblies
        /// from an earlier version.
        /// </summary>
        internal virtual bool LoadLocalAssemblies(Version version)
        {
            bool result = true;

            this.CustomizingAssembly = null;
            this.CustomizingUIAssembly = null;
            string directory = Path.Combine(this.LocalVersionsFolderPath, VersionToString(version));
            // Reading CurrentCustomizing may trigger a database query; with no customizing nothing
            // is loaded and false is returned.
            if (this.CurrentCustomizing != null)
            {
                this.CustomizingAssembly = this.LoadAssembly(Path.Combine(directory, FileSystem.AssemblyShortName));
                // result stays true only if every attempted load returned an assembly; the UI
                // assembly counts only when UI customizing is enabled.
                result &= (this.CustomizingAssembly != null);
                if (this.UseUICustomzing)
                {
                    this.CustomizingUIAssembly = this.LoadAssembly(Path.Combine(directory, FileSystem.AssemblyUIShortName));
                    result &= (this.CustomizingUIAssembly != null);
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// Returns null for a null or empty name and for any load exception, which is logged with
        /// code 600, so callers test for null instead of catching.
        /// </summary>
        protected virtual Assembly LoadAssembly(string fileName)
        {
            if (!String.IsNullOrEmpty(fileName))
            {
                try
                {
                    return Assembly.LoadFrom(fileName);
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(600, this, ex);
                }
            }
            return null;
        }

        public virtual string LocalCopyFolderPath
        {
            get
            {
                // Each folder property yields null instead of throwing when the environment has no
                // file system.
                return this.FileSystem != null ? this.FileSystem.LocalBinaryCopyPath : null;
            }
        }

        //All local available customizings
        public virtual string LocalVersionsFolderPath
        {
            get
            {
                return this.FileSystem != null ? this.FileSystem.LocalVersionsPath : null;
            }
        }

        public virtual string LocalCustomizingFolderPath
        {
            get
            {
                return this.FileSystem != null ? this.FileSystem.LocalCustomizingPath : null;
            }
        }

        /// <summary>
        /// Checks the local copy folder, not the versions folder, using the file names stored on
        /// the customizing record.
        /// </summary>
        protected virtual bool LocalAssembliesExist(CustomizingClass customizing)
        {
            if (!File.Exists(Path.Combine(this.LocalCopyFolderPath, customizing.AssemblyFile))) return false;
            if (this.UseUICustomzing && !File.Exists(Path.Combine(this.LocalCopyFolderPath, customizing.AssemblyUIFile))) return false;
            return true;
        }

        //Entity to get the current Customizing-Version
        private object cacheLock = new object();
        public virtual CustomizingClass CurrentCustomizing
        {
            get
            {
                // The lock keeps concurrent readers from issuing duplicate release queries; if
                // GetCurrentRelease returns null the cache stays empty and the next read queries
                // again.
                lock (cacheLock)
                {
                    if (this.m_currentCustomizing == null)
                    {
                        this.m_currentCustomizing = this.GetCurrentRelease();
                    }
                }
                return this.m_currentCustomizing;
            }
            internal set
            {
                // Set without the lock; SetCustomizingAssembly uses it to pin a forced version so
                // later reads skip the release query.
                this.m_currentCustomizing = value;
            }
        }

        public virtual Version CurrentCustomizingVersion
        {
            get
            {
                CustomizingClass cur = this.CurrentCustomizing;
                // Version is built with build 0, matching the on-disk folder naming.
                return cur != null ? CustomizingToVersion(cur) : null;
            }
        }

        /// <summary>
        /// Whether a customizing is in use with its assembly loaded.
        /// </summary>
        public virtual bool CustomizingIsValid => CurrentCustomizing != null && CustomizingAssembly != null;

        /// <summary>
        /// Null when no customizing resolves, unlike VersionToString(null), which returns a
        /// placeholder.
        /// </summary>
        public virtual string CurrentCustomizingVersionText => CurrentCustomizingVersion != null ? VersionToString(CurrentCustomizingVersion) : null;

        public virtual string CurrentCustomizingVersionComment => CurrentCustomizing?.Comment;

        public virtual string CurrentAssemblyFileName => CustomizingAssembly?.Location;

        /// <summary>
        /// The released customizings for the kernel version.
        /// </summary>
        public virtual CYVIVEXClassList<CustomizingClass> GetReleasedCustomizings(KernelVersions kernelVersion)
        {
            return GetAvailableCustomizings(kernelVersion, true);
        }

        public virtual CustomizingClass GetCurrentRelease()
        {
            // Takes the last entry of the released list, so which release counts as current
            // depends on the order Query.Evaluate returns.
            CYVIVEXClassList<CustomizingClass> cusl = this.GetAvailableCustomizings(CyvivexEnvironment.KERNEL_VERSION, true);
            return (cusl != null && cusl.Count > 0) ? cusl.Last() : null;
        }

        public virtual CustomizingClass GetLastStagedCustomizing(KernelVersions kernelVersion)
        {
            // Walks the unfiltered list backwards and returns the newest entry that is not yet
            // released; null if every entry is released.
            foreach (CustomizingClass customizing in this.GetAvailableCustomizings(kernelVersion).Reverse())
            {
                if (!customizing.Released)
                {
                    return customizing;
                }
            }
            return null;
        }

        //Helping function
        public virtual CYVIVEXClassList<CustomizingClass> GetAvailableCustomizings(KernelVersions kernelVersion, bool filterOnReleased = false)
        {
            // Returns null when the query cannot be created, and an empty list when nothing
            // matches.
            Query query = Query.CreateTemporaryInstance(this.CyvivexEnvironment, this.CyvivexEnvironment.GetSystemMetaClass(SystemObjects.CUSTOMIZINGVERSION));
            if (query != null)
            {
                //Do not load the binaries
                query.IgnoreProperty("BINARIES");
                // The released filter is added only when requested and the property name resolves;
                // if the system string lookup fails the filter is dropped and unreleased entries
                // are returned too.
                string releasedpropertyname;
                if (filterOnReleased && this.CyvivexEnvironment.TryGetSystemString(SystemStrings.RELEASED, out releasedpropertyname))
                    query.AddSearchCriterion(releasedpropertyname, -1, true, QuerySearchItemOperator.Equals, true);

                string kernelVersionPropertyName;
                if (this.CyvivexEnvironment.TryGetSystemString(SystemStrings.KERNEL_VERSION, out kernelVersionPropertyName))
                    query.AddSearchCriterion(kernelVersionPropertyName, -1, (int)kernelVersion, QuerySearchItemOperator.Equals, true);

                CYVIVEXClassList<CustomizingClass> clist = new CYVIVEXClassList<CustomizingClass>();
                foreach (BaseClass entity in query.Evaluate())
                {
                    // Results of other entity types are skipped rather than failing the cast.
                    if (entity is CustomizingClass)
                    {
                        clist.Add((CustomizingClass)entity);
                    }
                }
                return clist;
            }
            return null;
        }

        //Helping function
        public virtual CustomizingClass GetCustomizing(Version version)
        {
            if (version != null)
            {
                try
                {
                    Query query = null;
                    if ((query = Query.CreateTemporaryInstance(CyvivexEnvironment, CyvivexEnvironment.GetSystemMetaClass(SystemObjects.CUSTOMIZINGVERSION))) != null)
                    {
                        query.AddSearchCriterion("VERSIONMAJOR", -1, version.Major, QuerySearchItemOperator.Equals,true);
                        query.AddSearchCriterion("VERSIONMINOR", -1, version.Minor, QuerySearchItemOperator.Equals, true);
                        query.AddSearchCriterion("VERSIONREVISION", -1, version.Revision, QuerySearchItemOperator.Equals, true);
                        CYVIVEXClassList<BaseClass> entities = query.Evaluate();
                        if ((entities != null) && (entities.Count > 0) && (entities[0] is CustomizingClass))
                        {
                            return (CustomizingClass)entities[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(110, this, ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the version resolves, staging succeeds and the assemblies load;
        /// each failure path logs a warning with its own code.
        /// </summary>
        public virtual bool SetCustomizingAssembly(Version forcedVersion = null,bool loadSymbols=false)
        {
            bool result = true;
            // Check if the forced version is available in database
            if (forcedVersion != null && this.GetCustomizing(forcedVersion) == null)
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20605, this, "The specified customizing version couldn't be found!");
                return false;
            }
            Version version = forcedVersion;
            //get desired customizing from database
            CustomizingClass cur = null;
            if (version != null)
            {
                cur = this.GetCustomizing(version);
            }
            else
            {
                cur = GetCurrentRelease();
                if (cur != null)
                {
                    version = CustomizingToVersion(cur);
                }
            }
            // Symbols are always requested for a forced version, e.g. SetCustomizingAssembly(new
            // Version(3,2,0,7)) passes true even with loadSymbols false.
            bool loadSyms = loadSymbols || (forcedVersion != null);
            if (cur != null)
            {
                // Missing local copies are fetched first; the result is then ANDed with the second
                // copy so a failed fetch stays false even if the later copy succeeds.
                if (!this.LocalAssembliesExist(cur))
                {
                    //Copy from Shared to custom local version
                    result = this.CopyAssembliesToLoalShare(cur, version, loadSyms);
                }
                //Copy from custom to local release folder
                result &= CopyLocalAssembliesToCustomIfNecessary(cur, version, loadSyms);
                if (result)
                {
                    // Without a forced version the cached CurrentCustomizing is left untouched;
                    // LoadLocalAssemblies only needs it non-null and loads from the folder of the
                    // version chosen here.
                    if (forcedVersion != null)
                    {
                        this.CurrentCustomizing = cur;
                    }
                    result = LoadLocalAssemblies(version);
                    if (!result)
                    {
                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20601, this, "Loading local assemblies has failed!");
                    }
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20602, this, "Copy operation to local customizing folder has failed!");
                }
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20604, this, "No released customizing Version found!");
                result = false;
            }
            return result;
        }

        //implementied customer specific environment
        protected abstract bool CopyAssembliesToLoalShare(CustomizingClass customizing,Version version, bool forced);

        /// <summary>
        /// Copies from the local copy folder into the version subfolder under the short assembly
        /// names LoadLocalAssemblies expects; the forced flag reaches only the main assembly call,
        /// and the UI copy runs only after the main one succeeded.
        /// </summary>
        protected virtual bool CopyLocalAssembliesToCustomIfNecessary(CustomizingClass customizing, Version version, bool forced)
        {
            bool result = this.FileSystem.CopyAssembliesToLocalVersionsFolder(this.LocalCopyFolderPath, customizing.AssemblyFile, this.FileSystem.AssemblyShortName, VersionToString(version), false, forced);
            if (result && this.UseUICustomzing)
            {
                result = this.FileSystem.CopyAssembliesToLocalVersionsFolder(this.LocalCopyFolderPath, customizing.AssemblyUIFile, this.FileSystem.AssemblyUIShortName, VersionToString(version), false, false);
            }
            return result;
        }

        public virtual Version[] GetAvailableLocalVersions()
        {
            if (this.LocalCopyFolderPath != null)
            {
                Version[] localVersions = CYVIVEX.Kernel.FileSystem.GetAvailableFileVersions(this.LocalCopyFolderPath, this.FileSystem.GetRequiredAssemblyShortFileNames(this.UseUICustomzing));
                CYVIVEXClassList<CustomizingClass> avlcustomizings = GetAvailableCustomizings(CyvivexEnvironment.KERNEL_VERSION, false);
                if (avlcustomizings != null && localVersions != null)
                {
                    List<Version> filteredVersions = new List<Version>();
                    foreach (CustomizingClass customizing in avlcustomizings)
                    {
                        // Build is fixed to 0 so these compare equal to versions derived from file
                        // names in the same shape.
                        Version version = new Version(customizing.VersionMajor, customizing.VersionMinor, 0, customizing.VersionRevision);
                        if (localVersions.Contains(version) && (!filteredVersions.Contains(version)))
                        {
                            filteredVersions.Add(version);
                        }
                    }
                    if (filteredVersions.Count > 0)
                    {
                        filteredVersions.Sort();
                        return filteredVersions.ToArray();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Build is dropped: (3,2,0,7) with '.' gives "3.2.7"; null gives "-.-.-", which
        /// StringToVersion cannot parse back.
        /// </summary>
        public static string VersionToString(Version version, char separator = '.')
        {
            return (version != null) ? string.Format("{0}{1}{2}{3}{4}", version.Major, separator, version.Minor, separator, version.Revision) : string.Format("-{0}-{1}-", separator, separator);
        }

        public static Version StringToVersion(string versionText, char separator = '.')
        {
            if (String.IsNullOrWhiteSpace(versionText))
                return null;
            try
            {
                // "3.2.7" becomes Version(3,2,0,7); parts after the third are ignored, while fewer
                // than three parts or a non-number throws here and the catch returns null, e.g.
                // "3.2".
                return new Version(Int32.Parse(versionText.Split(separator)[0]), Int32.Parse(versionText.Split(separator)[1]), 0, Int32.Parse(versionText.Split(separator)[2]));
            }
            catch
            {
                return null;
            }
        }

        public static Version CustomizingToVersion(CustomizingClass customizing)
        {
            return (customizing != null) ? new Version(customizing.VersionMajor, customizing.VersionMinor, 0, customizing.VersionRevision) : null;
        }

        /// <summary>
        /// Yields undefined unless the setting exists, parses as an integer and names a defined
        /// enum value.
        /// </summary>
        public static BinariesDeploymentTypes GetBinariesDeploymentType(CYVIVEXEnvironment cyvivexEnvironment)
        {
            string value;
            BinariesDeploymentTypes retval = BinariesDeploymentTypes.undefined;
            int intValue;
            if (cyvivexEnvironment.TryGetSystemSetting(SystemSettings.BinariesDeployment, out value) && Int32.TryParse(value, out intValue) && Enum.IsDefined(typeof(BinariesDeploymentTypes), intValue))
            {
                retval = (BinariesDeploymentTypes)intValue;
            }
            return retval;
        }

        public virtual string GetNextVersionNumber(int major, int minor, bool minorchange)
        {
            //This can only be called after the area is updated
            CustomizingClass highestPatch = this.CyvivexEnvironment.CYVIVEXDataFactory().GetHighestCustomizing(major, minor);
            // Starts from the highest existing minor when it exceeds the requested one, otherwise
            // from the requested minor.
            int nextMinor = highestPatch != null && highestPatch.VersionMinor>minor ? highestPatch.VersionMinor : minor;
            int nextRevision = 0;
            if (highestPatch != null)
            {
                // Example with major 3, minor 2 and highest existing 3.4.5: a minor change gives
                // "3.5.0", otherwise "3.4.6"; with no existing customizing the result is "3.2.0".
                if (minorchange)
                {
                    nextMinor = highestPatch.VersionMinor+1;
                }
                else
                {
                    nextRevision = highestPatch.VersionRevision+1;
                }
            }
            return major.ToString() + "." + nextMinor.ToString() + "." + nextRevision.ToString();
        }
    }
}
