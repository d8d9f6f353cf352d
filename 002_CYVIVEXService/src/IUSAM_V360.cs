using System;
using System.Security.Policy;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO;
using CYVIVEX.Service.DTO.V360;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Interface USAM V360
    /// </summary>
    [ServiceContract]
    public interface IUSAM_V360 : IUSAM_V250
    {
        /// <summary>
        /// The login details.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="version">The version.</param>
        /// <returns>The login details.</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "LoginDetails/{token}/{version}"
        )]
        LoginDetails LoginDetails(string token, string version);

        /// <summary>
        /// The invalidate.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>A value indicating whether the session is invalid or not.</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "Invalidate/{token}"
        )]
        bool Invalidate(string token);
    }
}
