namespace CYVIVEX.Service
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.Content;
    using CYVIVEX.Service;
    using CYVIVEX.Service.DTO.V211;
    using CYVIVEX.Service.DTO.V243;
    using CYVIVEX.Service.DTO.V244;

    /// <summary>
    /// Defines the contract for version 2.63.
    /// Adding the URLs of the operations.
    /// </summary>
    [ServiceContract]
    public interface IUBIKContent_V263 : IUBIKContent_V243, IUBIKContent_V244
    {
        /// <summary>
        /// Create a content to be used in the model. Does not put it in any application. Was initially 
        /// used to get a free content with no app binding for an external integration. Registering on 
        /// a context is required later on. It is created as working content allowing to do updates on it
        /// without the broadcast details.
        /// </summary>
        /// <param name="app">the name of the app</param>
        /// <param name="context">the name of the context default value is craft</param>
        /// <param name="metaClassUID">the uid of the metaclass to be used as root class to min memory issues in associated class tree it can't be the const "MetaClass"</param>
        /// <param name="parentUID">in prep for relations, unsused so far the case of relations was deleted for simplicity if new in v 2.6.3.0</param>
        /// <param name="authentication">the authentication token</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the uid of the content created</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "WebCreateContent/{app}/{context}/{metaClassUID}/{parentUID}/{authentication}/{version}",
            Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Guid WebCreateContent(string app, string context, string metaClassUID, string parentUID, string authentication, string version);

        /// <summary>
        /// Deletes a website content.
        /// </summary>
        /// <param name="app">the name of the app</param>
        /// <param name="context">the name of the context default value is craft</param>
        /// <param name="uid">the uid of content to be deleted</param>
        /// <param name="authentication">the authentication token</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>true or false in JSON</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "WebDeleteContent/{app}/{context}/{uid}/{authentication}/{version}",
            Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool WebDeleteContent(string app, string context, string uid, string authentication, string version);

        /// <summary>
        /// Gets all the values with user type from a CYVIVEX object to be used outside the client near the correct property name in the order of the 
        /// correspondingly. These values are what the user want to see.
        /// </summary>
        /// <param name="app">the name of the app</param>
        /// <param name="context">the name of the context default value is craft</param>
        /// <param name="uid">the uid of the CYVIVEX content object</param>
        /// <param name="authentication">the authentication token</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>a list of user type values in JSON format</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "WebGetDisplayValues/{app}/{context}/{uid}/{authentication}/{version}", 
            Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string[] WebGetDisplayValues(string app, string context, string uid, string authentication, string version);

        /// <summary>
        /// Gets a user typed value of a specific property of a specific CYVIVEX content object.
        /// This function will be useful in the case of array. The number of property will tell how many values 
        /// we want to get on the property. If this should be not used we don't have to use this method 
        /// since we get this value from the get display values.
        /// </summary>
        /// <param name="app">the name of the app</param>
        /// <param name="context">the name of the context default value is craft</param>
        /// <param name="uid">the uid of the CYVIVEX content object</param>
        /// <param name="metaPropertyUID">the uid of the meta property we are looking for in the content object</param>
        /// <param name="index">the index of the value of the property</param>
        /// <param name="authentication">the authentication token</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>the single value</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "WebGetPropertyDisplayValue/{app}/{context}/{uid}/{metaPropertyUID}/{index}/{authentication}/{version}",
            Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string WebGetPropertyDisplayValue(string app, string context, string uid, string metaPropertyUID, string index, string authentication, string version);

        /// <summary>
        /// Updates a value of a specific property of a specific CYVIVEX content object.
        /// This function will be useful in the case of array. The number of property will tell how many values 
        /// we want to update on the property.
        /// The VTS is specifically created for this request. Sending the VTS allows to be sure that we update 
        /// the content we want to update in the sense that we find back the same content we get before the update. 
        /// </summary>
        /// <param name="app">the name of the app</param>
        /// <param name="context">the name of the context default value is craft</param>
        /// <param name="uid">the uid of the CYVIVEX content object</param>
        /// <param name="metaPropertyUID">the uid of the meta property we are looking for in the content object</param>
        /// <param name="index">the index of the value of the property</param>
        /// <param name="value">the value to update to as a string - not json but the string of the value only</param>
        /// <param name="VTS">the version timestamp of the content</param>
        /// <param name="authentication">the authentication token</param>
        /// <param name="version">string version of the model form uri based on protocol version</param>
        /// <returns>true or false in JSON</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "WebUpdatePropertyValue/{app}/{context}/{uid}/{metaPropertyUID}/{index}/{value}/{vts}/{authentication}/{version}",
            Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool WebUpdatePropertyValue(string app, string context, string uid, string metaPropertyUID, string index, string value, string VTS, string authentication, string version);
    }
}
