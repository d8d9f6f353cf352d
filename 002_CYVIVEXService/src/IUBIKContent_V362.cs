namespace CYVIVEX.Service
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// Defines the contract for version 3.62: the tools and web operations, and exclusive access (check-out and
    /// release) on content items.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V362 : IUBIKContent, IUBIKContent_V263
    {
        /// <summary>
        /// Checks the given contents out for exclusive access by the session.
        /// </summary>
        /// <returns>the contents as the server knows them after the check-out</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "CheckOut/{appName}/{contextName}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments CheckOut(string appName, string contextName, string authentication, CyvivexContent[] contents, string version);

        /// <summary>
        /// Releases the session's exclusive access on the given contents.
        /// </summary>
        /// <returns>the contents as the server knows them after the release</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "Release/{appName}/{contextName}/{authentication}/{version}", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        BCDataShipments Release(string appName, string contextName, string authentication, CyvivexContent[] contents, string version);
    }
}
