/*
 * Holds the client's name and its kernel and customizing version strings as sent. The two getters
 * turn the strings into Version objects and return null when a string is empty or cannot be
 * parsed.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V220
{
    [DataContract]
    public class ClientInformation : IClientInformation
    {
        [DataMember]
        public virtual string ClientName { get; set; }

        [DataMember]
        public virtual string KernelVersion { get; set; }

        [DataMember]
        public virtual string CustomizingVersion { get; set; }

        public virtual Version GetKernelVersion()
        {
            if (!String.IsNullOrEmpty(this.KernelVersion))
            {
                Version tmp;
                // Version.TryParse needs two to four numeric parts. Example: "2.6.0" gives 2.6.0,
                // while "2" or "abc" make the method return null.
                if (Version.TryParse(this.KernelVersion, out tmp))
                {
                    return tmp;
                }
            }
            return null;
        }

        public virtual Version GetCustomizingVersion()
        {

            // A null or empty string skips parsing and yields null.
            if (!String.IsNullOrEmpty(this.CustomizingVersion))
            {
                Version tmp;
                if (Version.TryParse(this.CustomizingVersion, out tmp))
                {
                    return tmp;
                }
            }
            return null;
        }
    }
}
