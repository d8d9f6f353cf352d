using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO;
using CYVIVEX.Service.DTO.V480;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Interface CYVIVEX-Content
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V480: IUBIKContent_V470
    {
        /// <summary>
        /// Gets the view state information.
        /// </summary>
        /// <param name="appName">The application name.</param>
        /// <param name="contextName">The context name.</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="version">The version.</param>
        /// <returns>The DTO V480.</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "GetViewStateInformationV480/{appName}/{contextName}/{authentication}/{version}"
        )]
        ViewStateInformation GetViewStateInformationV480(string appName, string contextName, string authentication, string version);
    }
}
