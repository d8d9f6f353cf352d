using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using CYVIVEX.Cloud;
using CYVIVEX.Kernel.Content;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Service
{
    //
    // IMPORTANT NOTES: Whenever a member is added to any of the following interface declations, it needs to be added at the end.
    //                  Otherwise service references may fail due to a 1:1 mapping between the members between the interface declarations
    //

   
    #region Tools

    [ServiceContract]
    public interface IUBIKContent : IUBIKContent_V244
    {
        /// <summary>
        /// Takes no parameters, so the template has no placeholders; a GET carries no body, so the
        /// JSON request format has nothing to apply to.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
                     ResponseFormat = WebMessageFormat.Json,
                     RequestFormat = WebMessageFormat.Json,
                     UriTemplate = "GetVersion")]
        int GetVersion();

        /// <summary>
        /// Returns a plain string, so clients receive it as a JSON string value rather than an
        /// object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
                     ResponseFormat = WebMessageFormat.Json,
                     RequestFormat = WebMessageFormat.Json,
                     UriTemplate = "GetCustomizingInfo")]
        string GetCustomizingInfo();

      
    }

  
    #endregion

}
