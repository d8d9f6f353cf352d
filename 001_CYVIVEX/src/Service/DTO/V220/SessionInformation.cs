/*
 * Flattens an ICyvivexSessionInformation into serializable fields. The session and the geo data
 * are wrapped in their own DTOs. The client's versions are stored as parsed and reformatted
 * strings with "?" as the fallback, and the token validity becomes an int.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V220
{
    [DataContract]
    public class SessionInformation
    {
        /// <summary>
        /// Used where no source object exists, for example by serializers; every member keeps its
        /// default.
        /// </summary>
        public SessionInformation() { }

        public SessionInformation( ICyvivexSessionInformation info )
        {
            // A null info leaves every member at its default, including a null Session.
            if (info != null)
            {
                // CyvivexSession accepts a null session and then leaves its members at their
                // defaults.
                this.Session = new CyvivexSession( info.Session );
                Application = info.Application;
                Context = info.Context;
                OnlineSince = info.OnlineSince;
                LastPing = info.LastPing;
                // GeoData stays null when the source has none, instead of being an empty object.
                if (info.GeoData != null)
                {
                    this.GeoData = new GeoData( info.GeoData );
                }
                Disconnecting = info.Disconnecting;
                // Without client information all three client fields stay null; "?" appears only
                // when the information exists but a version is missing or cannot be parsed.
                if (info.ClientInformation != null)
                {
                    // Each getter call parses the string again, and the result is rewritten in
                    // Version's own format. Example: "2.06" is stored as "2.6", and "x" becomes
                    // "?".
                    if (info.ClientInformation.GetCustomizingVersion() != null)
                    {
                        this.ClientCustomizingVersion = info.ClientInformation.GetCustomizingVersion().ToString();
                    }
                    else
                    {
                        this.ClientCustomizingVersion = "?";
                    }
                    if (info.ClientInformation.GetKernelVersion() != null)
                    {
                        this.ClientKernelVersion = info.ClientInformation.GetKernelVersion().ToString();
                    }
                    else 
                    {
                        this.ClientKernelVersion = "?";
                    }

                    this.ClientName = info.ClientInformation.ClientName;
                }
                // The source value is converted with an explicit int cast.
                this.TokenValidity = (int)info.TokenValidity;
            }
        }

        [DataMember]
        public virtual CyvivexSession Session { get; set; }

        [DataMember]
        public virtual string Application { get; set; }

        [DataMember]
        public virtual string Context { get; set; }

        [DataMember]
        public virtual DateTime? OnlineSince { get; set; }

        [DataMember]
        public virtual DateTime? LastPing { get; set; }

        [DataMember]
        public virtual GeoData GeoData { get; set; }

        [DataMember]
        public virtual bool Disconnecting { get; set; }

        [DataMember]
        public 	string ClientKernelVersion { get; set; }
        [DataMember]
        public 	string ClientCustomizingVersion { get; set; }
        [DataMember]
        public 	string ClientName { get; set; }
        [DataMember]
        public 	int TokenValidity { get; set; }
    }
}
