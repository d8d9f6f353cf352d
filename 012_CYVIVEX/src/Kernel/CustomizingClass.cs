/*
 * Represents a stored customizing version: its version numbers, comment, assembly file names,
 * binaries and source code. Each value is read from and written to the object's properties, with a
 * fixed fallback when the property is missing. Source code lives in the release info for the
 * object's kernel version when one exists. Marking a version released clears the released flag of
 * the other customizings for the same kernel version, whether the flag is set through Released or
 * through a generic property change. Helpers build the file names used for copies of the
 * assemblies and their symbol files.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    public class CustomizingClass : ContentClass, IBinariesContainer
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment != null ? environment.GetSystemMetaClass(SystemObjects.CUSTOMIZINGVERSION) : null;
        }

        public virtual int VersionMajor
        {
            get
            {
                // A missing value reads as -1 for each of the three version numbers.
                if (TryGetPropertyValue(SystemStrings.VERSIONMAJOR, out int value))
                {
                    return value;
                }
                return -1;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.VERSIONMAJOR, value);
            }
        }

        public virtual int VersionMinor
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.VERSIONMINOR, out int value))
                {
                    return value;
                }
                return -1;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.VERSIONMINOR, value);
            }
        }

        public virtual int VersionRevision
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.VERSIONREVISION, out int value))
                {
                    return value;
                }
                return -1;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.VERSIONREVISION, value);
            }
        }

        public virtual string Comment
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.COMMENT, out string value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue(SystemStrings.COMMENT, value);
            }
        }

        public virtual string AssemblyFile
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.ASSEMBLYFILE, out string value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue(SystemStrings.ASSEMBLYFILE, value);
            }
        }

        public virtual string AssemblyUIFile
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.ASSEMBLYUIFILE, out string value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                TrySetPropertyValue(SystemStrings.ASSEMBLYUIFILE, value);
            }
        }
        public virtual string SourceCode
        {
            get
            {
                // When release info exists for this kernel version, source code is read and
                // written there and the SOURCECODE property is bypassed.
                if (GetReleaseInfo() != null)
                {
                    return GetReleaseInfo().SourceCode;
                }
                if (TryGetPropertyValue(SystemStrings.SOURCECODE, out string value))
                {
                    return value;
                }
                return "";
            }
            set
            {
                if (GetReleaseInfo() != null)
                {
                    GetReleaseInfo().SourceCode = value;
                    return;
                }
                TrySetPropertyValue(SystemStrings.SOURCECODE, value);
            }
        }

        private ReleaseInfo m_releaseInfo = null;

        /// <summary>
        /// Looked up once and cached. A null result is not cached, so the lookup is retried on the
        /// next call, and later changes of KernelVersion do not refresh a cached value.
        /// </summary>
        protected virtual ReleaseInfo GetReleaseInfo()
        {
            if (m_releaseInfo == null)
            {
                m_releaseInfo = ReleaseInfo.GetReleaseInfo(Environment, KernelVersion);
            }
            return m_releaseInfo;
        }

        public virtual bool Released
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.RELEASED, out bool value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // Only a successful write of true clears the others. Writing false never cascades,
                // which also keeps UnReleaseOthers from recursing.
                if (TrySetPropertyValue(SystemStrings.RELEASED, value))
                {
                    if (value)
                    {
                        UnReleaseOthers(KernelVersion);
                    }
                }
            }
        }
            
        public virtual CustomizingClass OriginalVersion
        {
            get
            {
                // A linked object of another type reads as null.
                BaseClass bc = GetLinkedObject(SystemStrings.ORIGINREFERENCE);
                return bc != null && bc is CustomizingClass ? (CustomizingClass)bc : null;
            }
            set
            {
                SetLinkedObject(SystemStrings.ORIGINREFERENCE, value);
            }
        }

        internal override void InternalOnPropertyValueChanged(BaseProperty property,
                                                              object value,
                                                              object oldValue,
                                                              object originalValue)
        {
            // A RELEASED change arriving through the generic property path is routed through
            // Released so the other versions are cleared too. The base handler runs afterwards.
            if (Environment.TryGetSystemString(SystemStrings.RELEASED, out string s) && property.Name == s)
            {
                Released = Convert.ToBoolean(value);
            }

            base.InternalOnPropertyValueChanged(property, value, oldValue, originalValue);
        }

        private void UnReleaseOthers(KernelVersions kernelVersion)
        {
            if (Environment != null &&
                Environment.CustomizingManager != null)
            {
                // Every other released customizing of the same kernel version is set to false and
                // stored with ShallowSave, skipping this very instance. Without an environment or
                // customizing manager nothing changes.
                CYVIVEXClassList<CustomizingClass> versions = Environment.CustomizingManager.GetAvailableCustomizings(kernelVersion, true);
                if (versions != null)
                {
                    foreach (var version in versions)
                    {
                        if (!ReferenceEquals(version, this) && version.Released)
                        {
                            version.Released = false;
                            version.ShallowSave();
                        }
                    }
                }
            }
        }

        public virtual int KERNEL_VERSION
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.KERNEL_VERSION, out int result))
                {
                    return result;
                }
                return 0;
            }
            set
            {
                // The value is written once: it is stored only while the current one is 0, so a
                // set kernel version cannot be changed through this property or KernelVersion.
                if (KERNEL_VERSION == 0)
                {
                    TrySetPropertyValue(SystemStrings.KERNEL_VERSION, value);
                }
            }
        }

        public virtual string Binaries
        {
            get
            {
                // Unlike the other string properties, a missing value reads as null, not empty.
                if (TryGetPropertyValue("BINARIES", out string value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue("BINARIES", value);
            }
        }

        public virtual KernelVersions KernelVersion
        {
            get
            {
                int kV = KERNEL_VERSION;
                // Numbers outside KernelVersions read as unknown.
                return Enum.IsDefined(typeof(KernelVersions), kV) ? (KernelVersions)kV : KernelVersions.unknown;
            }
            set
            {
                KERNEL_VERSION = (int)value;
            }
        }

        internal override CYVIVEXClassList<BaseClass> ChildItemsToUpdateOnSave()
        {
            CYVIVEXClassList<BaseClass> result = base.ChildItemsToUpdateOnSave();
            // Release info that reports itself unsaved is added to the items saved with this
            // object.
            if (m_releaseInfo != null && !m_releaseInfo.IsSaved())
            {
                result.AddUnique(m_releaseInfo);
            }
            return result;
        }

        [MethodCustomizing(true)]
        public virtual string[] AddSystemAssemblies()
        {
            return null;
        }

        private string UNDERLINE = "_";
        private string DLL_SUFFIX = ".dll";
        private string PDB_SUFFIX = ".pdb";

        public string AssemblyCopyNameShort()
        {
            // Built from the version text of VersionToString with '_' as separator, then '_', then
            // the environment's short assembly name.
            return $"{AbstractCustomizingManager.VersionToString(AbstractCustomizingManager.CustomizingToVersion(this), '_')}{UNDERLINE}{Environment.FileSystem.AssemblyShortName}";
        }

        public string AssemblyUICopyNameShort()
        {
            return $"{AbstractCustomizingManager.VersionToString(AbstractCustomizingManager.CustomizingToVersion(this), '_')}{UNDERLINE}{Environment.FileSystem.AssemblyUIShortName}";
        }

        public string AssemblySymbolsCopyNameShort()
        {
            // String.Replace turns every '.dll' in the name into '.pdb'. A name without '.dll'
            // comes back unchanged.
            return AssemblyCopyNameShort().Replace(DLL_SUFFIX, PDB_SUFFIX);
        }

        public string AssemblyUISymbolsCopyNameShort()
        {
            return AssemblyUICopyNameShort().Replace(DLL_SUFFIX, PDB_SUFFIX);
        }
    }
}
