using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO;
using CYVIVEX.Service.DTO.V470;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Interface CYVIVEX-Content
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V470 : IUBIKContent_V362
    {
        /// <summary>
        /// The reycle application.
        /// </summary>
        /// <param name="appName">The app name.</param>
        /// <param name="token">The token.</param>
        /// <returns>The recycle info.</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "RecycleApplication/{appName}/{token}"
        )]
        ApplicationPoolRecycleInfo ReycleApplication(string appName, string token);
    }
}
