/*
 * Carries a client's name and two version strings, and parses each version string into a
 * System.Version on request.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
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


        /// <summary>
        /// Returns null when the string is empty or does not parse; for example, "2.5.1" gives
        /// 2.5.1 and "abc" gives null.
        /// </summary>
        public virtual Version GetKernelVersion()
        {
            Version kernelVersion;
            if (!String.IsNullOrEmpty(KernelVersion) && Version.TryParse(KernelVersion, out kernelVersion))
                return kernelVersion;
            return null;
        }

        /// <summary>
        /// Follows the same parse-or-null rule for the customizing version string.
        /// </summary>
        public virtual Version GetCustomizingVersion()
        {
            Version kernelVersion;
            if (!String.IsNullOrEmpty(CustomizingVersion) && Version.TryParse(CustomizingVersion, out kernelVersion))
                return kernelVersion;
            return null;
        }
    }
}
