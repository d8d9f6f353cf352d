using System;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using CYVIVEX.Cloud;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;
using CYVIVEX.Service.Classes;
using CYVIVEX.Service.Classes.Tools;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Service
{
    #region Customizing

    /// <summary>
    /// Operations declared here are inherited by every contract that derives from
    /// IUBIKContent_V240.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V240 : IUBIKContent_V213
    {
        /// <summary>
        /// Retrieves the information that has been accumulated based on which changes for the view state can
        /// propagated to the client
        /// </summary>
        /// <param name="appName">The application name under which the view state is asking changes to be propagated</param>
        /// <param name="contextName">The context name</param>
        /// <param name="authentication">Authentication</param>
        [OperationContract]
        [WebInvoke(Method = "GET",
                     ResponseFormat = WebMessageFormat.Json,
                     RequestFormat = WebMessageFormat.Json,
                     UriTemplate = "GetViewStateInformation/{appName}/{contextName}/{authentication}")]
        string GetViewStateInformation(string appName, string contextName, string authentication);

        /// <summary>
        /// The URI segment is TriggerViewStateUpdate while the operation is named
        /// TriggerViewStateRefresh; HTTP clients must call the URI name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
                     ResponseFormat = WebMessageFormat.Json,
                     RequestFormat = WebMessageFormat.Json,
                     UriTemplate = "TriggerViewStateUpdate/{appName}/{contextName}/{authentication}")]
        bool TriggerViewStateRefresh(string appName, string contextName, string authentication);

        /// <summary>
        /// The template variable {owneruid} binds to ownerUID because WCF matches template names to
        /// parameters ignoring case; renaming either must keep them equal apart from case.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
                     ResponseFormat = WebMessageFormat.Json,
                     RequestFormat = WebMessageFormat.Json,
                     UriTemplate = "TestViewState/{appName}/{contextName}/{owneruid}/{authentication}")]
        BCHierarchyDeltaShipments TestViewState(string appName, string contextName, string ownerUID, string authentication);
    }

    #endregion
}
