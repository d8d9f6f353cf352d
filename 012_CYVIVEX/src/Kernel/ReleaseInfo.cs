using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// a release info keeps the source code of a release, identified by to an integer number defined by the applications own
    /// kernel version list
	/// </summary>
    public class ReleaseInfo : CYVIVEX.Content.ContentClass
    {
		/// <summary>
		/// gets the meta class of this component
		/// </summary>
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
				return environment.GetSystemMetaClass(SystemObjects.RELEASE_INFO);
			}
			return null;
		}

        public static ReleaseInfo GetReleaseInfo(CYVIVEXEnvironment environment, KernelVersions version)
        {
            string kernelVersionAttribute;

            // A version of 0 is never looked up, because 0 also means "not set".
            if ((environment != null) 
                && (version != KernelVersions.unknown)
                && (environment.TryGetSystemString(SystemStrings.KERNEL_VERSION, out kernelVersionAttribute)))
            {
                Query releaseQuery = Query.CreateTemporaryInstance(environment, SystemMetaClass(environment));
                if (releaseQuery != null)
                {
                    releaseQuery.AddSearchCriterion(kernelVersionAttribute, -1, (int)version, QuerySearchItemOperator.Equals, true);
                    var objects = releaseQuery.Evaluate();
                    if(objects != null)
                    {
                        // Returns the first ReleaseInfo match only. Other object types in the
                        // results are ignored.
                        foreach(var bc in objects)
                        {
                            if(bc is ReleaseInfo)
                            {
                                return (ReleaseInfo)bc;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public virtual string SourceCode
		{
			get
			{
				string source;
				if(TryGetPropertyValue(SystemStrings.SOURCECODE, out source))
				{
					return source;
				}
				// A missing source property reads as an empty string, never null.
				return "";
			}
			set
			{
				TrySetPropertyValue(SystemStrings.SOURCECODE, value);
			}
		}

        /// <summary>
        /// Gets the Kernel_version unqie identifying number. Is a hash code of the values location in the kernel versions object.
        /// <para>
        /// <note type="important">
        /// Instead of accessing this value use <see cref="KernelVersion"/>.
        /// </note>
        /// </para>
        /// </summary>
        /// <remarks>
        /// Should only be used by the KernelVersions object to initialize the required version.
        /// </remarks>
        public virtual int KERNEL_VERSION
        {
            get
            {
                int version;
                if (this.TryGetPropertyValue(SystemStrings.KERNEL_VERSION, out version))
                {
                    return version;
                }
                return 0;
            }
            set
            {
                // The version can be written only once. After a nonzero value is stored, later
                // sets are ignored.
                if (KERNEL_VERSION == 0)
                {
                    this.TrySetPropertyValue(SystemStrings.KERNEL_VERSION, value);
                }
            }
        }

        public virtual KernelVersions KernelVersion
        {
            get
            {
                var kernelVersion = KERNEL_VERSION;
                // A stored number that KernelVersions does not define maps to unknown instead of
                // an undefined enum value.
                if (Enum.IsDefined(typeof(KernelVersions), kernelVersion))
                {
                    return (KernelVersions)kernelVersion;
                }
                return KernelVersions.unknown;
            }
            set { KERNEL_VERSION = (int)value; }
        }
    }
}
