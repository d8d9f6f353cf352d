/*
 * Document type for UI customizing archives that stores an integer OSTYPE property and exposes it
 * as OSTypes. All is both the fallback for missing or undefined values and the marker that the
 * archive is valid for every OS.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Document
{
    public class UICustomizingArchive : DocumentClass, IOSSpecificContent
    {
        private static Guid METACLASS_UID = new Guid("C965ACE8-D386-4A92-8C16-2416EF7101DA");

        /// <summary>
        /// Returns true if the given metaclass is the metaclass of the UICustomizingArchive class (not a child).
        /// </summary>
        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
            {
                return metaClass.UID.Equals(METACLASS_UID);
            }
            return false;
        }

        public virtual string CUSTOMIZING_VERSION
        {
            get
            {
                // Example: Version 7 gives 'V007' followed by the update time stamp as
                // year.month.day in parentheses; the setter discards writes.
                return string.Format("V{0:000} ({1})", this.Version, this.UpdateTimeStamp.ToString("yyyy.MM.dd"));
            }
            set { }
        }

        public virtual OSTypes OSType
        {
            get
            {
                var value = OSTYPE;
                if (Enum.IsDefined(typeof(OSTypes), value))
                {
                    return (OSTypes)value;
                }
                else
                {
                    return OSTypes.All;
                }
            }
            set
            {
                OSTYPE = (int)value;
            }
        }

        public virtual int OSTYPE
        {
            get
            {
                int result;
                if (TryGetPropertyValue<int>("OSTYPE", out result))
                {
                    return result;
                }
                // A missing or unreadable property reads as All.
                return (int)OSTypes.All;
            }
            set
            {
                // A failed set is ignored and not reported.
                TrySetPropertyValue<int>("OSTYPE", value);
            }
        }

        public virtual bool IsValidForOS(OSTypes os)
        {
            if (OSType.Equals(OSTypes.All))
            {
                // All matches any requested OS.
                return true;
            }
            return OSType.Equals(os);
        }

        public virtual OSTypes[] ValidOSTypes()
        {
            if (OSType != OSTypes.All)
            {
                // For All the result is null, not an empty array, meaning no restriction.
                return new OSTypes[] { OSType };
            }
            return null;
        }
    }
}
