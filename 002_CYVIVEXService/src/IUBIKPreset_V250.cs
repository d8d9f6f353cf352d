using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.DTO.V243;
using CYVIVEX.Service.DTO.V250;

namespace CYVIVEX.Service
{
    /// <summary>
    /// This preset contract does not inherit from the content contracts, so a service must
    /// implement and expose it on its own. Neither route has an authentication segment, unlike the
    /// content operations. The hash arrives as a URI string; per the method comment, 0 or -1 asks
    /// for every preset of the client, and any other value returns only what changed since that
    /// hash.
    /// </summary>
    [ServiceContract]
    public interface IUBIKPreset_V250
    {
        /// <summary>
        /// This method allows the client to send the system config workspace hash used previously and the service 
        /// will send back all the new system config workspaces with all the system presets new and updated along this hash.
        /// If the local hash sent by the client is 0 or -1 the service will send all the presets back for this client ID.  
        /// </summary>
        /// <param name="application">the name of the application used to identify the come from the right presets in the hierarchy</param>
        /// <param name="clientID">the ID of the client used to identify the come from the right presets in the hierarchy</param>
        /// <param name="hash">the last known hash a 0 or -1 value will return all presets</param>
        /// <returns>the preset envelope containing all the new system config workspaces with all the new and updated system presets</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetPresets/{application}/{clientID}/{hash}", Method = "GET", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCClientConfigurationEnvelope GetPresets(string application, string clientID, string hash);

        /// <summary>
        /// used mainly for reconciliation. This is the version of the presets. It's changing at each preset
        /// update. THis way a client can know they are synchronized or not.
        /// </summary>
        /// <returns>the version of the presets as integer</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetVersion", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        int GetVersion();
    }
}
