/*
 * Declares the session service replies the client reads: an authentication result, and session
 * information that wraps a session record with its client's details. The DataContractSerializer
 * matches these to the service's XML by type name, namespace and member name, so each must stay as
 * the service sends it.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Content.USAMService
{
    // The session service's reply types as the client reads them. Names and namespaces are those
    // of the service's V220/V223 contracts; members the client does not read are skipped.

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CYVIVEX.Service.DTO.V223")]
    public class AuthenticationResult
    {
        /// <summary>
        /// Serialized under the property name, because DataMember gives no Name; renaming the
        /// property stops it from matching the service's element.
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string Token { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CYVIVEX.Service.DTO.V220")]
    public class CyvivexSession
    {
        [DataMember]
        public Guid UID { get; set; }

        /// <summary>
        /// Nullable, so a reply without a login reads as null rather than an empty Guid.
        /// </summary>
        [DataMember]
        public Guid? LoginID { get; set; }

        [DataMember]
        public Guid? SatelliteID { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CYVIVEX.Service.DTO.V220")]
    public class SessionInformation
    {
        [DataMember]
        public CyvivexSession Session { get; set; }

        [DataMember]
        public string Application { get; set; }

        [DataMember]
        public string Context { get; set; }

        [DataMember]
        public DateTime? OnlineSince { get; set; }

        [DataMember]
        public DateTime? LastPing { get; set; }

        /// <summary>
        /// Its own data contract decides how the position is read.
        /// </summary>
        [DataMember]
        public GeoData GeoData { get; set; }

        [DataMember]
        public bool Disconnecting { get; set; }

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
