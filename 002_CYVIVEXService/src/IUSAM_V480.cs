using System;
using System.Linq;
using System.Security.Policy;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using CYVIVEX.Service.DTO;
using CYVIVEX.Service.DTO.V480;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Interface USAM V480
    /// </summary>
    [ServiceContract]
    public interface IUSAM_V480 : IUSAM_V360
    {
        /// <summary>
        /// The register USAM key.
        /// </summary>
        /// <param name="secret">The secret.</param>
        /// <returns>A value indicating whether the access is registered or not.</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "register/{secret}"
        )]
        bool RegisterUsamKey(string secret);

        /// <summary>
        /// The session details.
        /// </summary>
        /// <param name="dayFrom">The day from.</param>
        /// <param name="dayTo">The day to.</param>
        /// <returns>The concurrent session information DTOV480.</returns>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "session-details/{dayFrom}/{dayTo}"
        )]
        ConcurrentSessionInformation[] SessionDetails(string dayFrom, string dayTo);
    }
}
