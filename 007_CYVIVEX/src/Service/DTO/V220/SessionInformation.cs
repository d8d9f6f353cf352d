/*
 * Flattens a live session's information into a serializable snapshot. The session is wrapped in a
 * CyvivexSession, the geodata is copied into a new GeoData, and the client's parsed versions are
 * turned back into strings.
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
        /// Leaves every member at its default value.
        /// </summary>
        public SessionInformation()
        { }

        public SessionInformation(ICyvivexSessionInformation info)
        {
            if (info != null)
            {
                // The wrapper is always created, even when info.Session is null; in that case it
                // carries default identity values.
                Session = new CyvivexSession(info.Session);
                Application = info.Application;
                Context = info.Context;
                OnlineSince = info.OnlineSince;
                LastPing = info.LastPing;
                // GeoData stays null unless the source supplies a value.
                if (info.GeoData != null)
                {
                    GeoData = new GeoData(info.GeoData.Value);
                }
                Disconnecting = info.Disconnecting;
                // When client information is present, a version that is missing or does not parse
                // is shown as "?". When it is absent, both version strings and ClientName stay
                // null. Each version is parsed twice, once for the test and once for the string.
                if (info.ClientInformation != null)
                {
                    if (info.ClientInformation.GetCustomizingVersion() != null)
                        ClientCustomizingVersion = info.ClientInformation.GetCustomizingVersion().ToString();
                    else
                        ClientCustomizingVersion = "?";

                    if (info.ClientInformation.GetKernelVersion() != null)
                        ClientKernelVersion = info.ClientInformation.GetKernelVersion().ToString();
                    else
                        ClientKernelVersion = "?";


                    ClientName = info.ClientInformation.ClientName;
                }
                // The source value is converted with an explicit cast to int.
                TokenValidity = (int)info.TokenValidity;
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
        public string ClientKernelVersion { get; set; }


        [DataMember]
        public string ClientCustomizingVersion { get; set; }


        [DataMember]
        public string ClientName { get; set; }


        [DataMember]
        public int TokenValidity { get; set; }

    }
}
