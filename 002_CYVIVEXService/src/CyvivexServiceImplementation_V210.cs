namespace CYVIVEX.Service
{
    using System;

    using CYVIVEX.Kernel.Classes.DataObjects.List;
    using CYVIVEX.Content;
    using CYVIVEX.Content.ACM;
    using CYVIVEX.Data;
    using CYVIVEX.Document;
    using CYVIVEX.Injection;
    using CYVIVEX.Kernel;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel.Syndication;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Web;
    using System.IO;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using CYVIVEX.Kernel.Classification;
    using CYVIVEX.Service.Tool;
    using System.ServiceModel;

    /// <summary>
    /// the behavior of the wcf service is directly implemented here.
    /// Please consider intergration tests in CyvivexServiceImplementationTests
    /// </summary>
    public abstract class CyvivexServiceImplementation_V210 : CYVIVEXManagementService
    {
        /// <summary>
        /// keep the version current!!!
        /// </summary>
        private const int VERSION = 210;

        /// <summary>
        /// hold extension separator not create ambiguities
        /// </summary>
        public const string EXTENSION_SEPARATOR = ".";

        /// <summary>
        /// support wildcards in document ids. Extension defined by client.
        /// </summary>
        public const string FILENAME_WILDCARD = "*";

        /// <summary>
        /// Header parameters for file uploads
        /// </summary>
        public const string APP_NAME_HEADER = "appName";
        /// <summary>
        /// Header parameters for file uploads
        /// </summary>
        public const string DOCUMENT_ID_HEADER = "documentId";
        /// <summary>
        /// Header parameters for file uploads
        /// </summary>
        public const string AUTHENTIFICATION_HEADER = "authentication";
        /// <summary>
        /// Header parameters for file uploads
        /// </summary>
        public const string CONTEXT_NAME_HEADER = "contextName";
        /// <summary>
        /// Header parameters for file uploads
        /// </summary>
        public const string FILE_TYPE_HEADER = "fileType";

        private const string ERROR_OVERWRITING_FILE_TEXT = "Error overwriting existing file !";
        private const string ERROR_WRITING_CLOUD_FILE_TEXT = "Error writing cloud target !";
        private const string ERROR_UNKNOWN_FILE_EXTENSION = "Unknown File Extension.";
        private const string ERROR_CONTENTOBJECT_NOT_FOUND = "Content/Document object not found.";

        /// <summary>
        /// provides the service version
        /// </summary>
        /// <returns>service version</returns>
        protected abstract ServiceVersions ServiceVersion();


        /// <summary>
        /// Numeric ids passed to CyvivexServiceLogger.LogServiceCall, one per service method, so log
        /// entries can be grouped by operation. Each public method passes its own id. DestroyAll
        /// logs under c_MethodGetNextContentLevel, so its entries mix with that method's entries.
        /// </summary>
        static  int c_MethodGetMetaDefintion=5000;
        static  int c_MethodGetContent=5001;
        static  int c_MethodGetInfrastructure=5002;
        static  int c_MethodGetRootObjects=5003;
        static  int c_MethodGetNextContentLevelDefinitions=5004;
        static  int c_MethodGetNextContentLevel=5005;
        static  int c_MethodDownloadDocument=5006;
        static  int c_MethodUploadDocument=5007;
        static  int c_MethodUpdateContents=5008;
        static  int c_MethodUpdateContent=5009;
        static  int c_MethodCreateContent=5010;
        static  int c_MethodAuthenticate=5011;
        static  int c_MethodGetContentDeltas=5012;
        static  int c_MethodGetRootContentDeltas=5013;
        static  int c_MethodGetInfrastructureContentDeltas = 5014;
        static  int c_MethodGetPreviousContentLevel=5015;

        /// <summary>
        /// available from inheriting classes
        /// </summary>
        public CyvivexServiceImplementation_V210() { Initialize(); }

        /// <summary>
        /// Template method pattern to initialize service.
        /// </summary>
        /// <returns>bool</returns>
        protected override bool InitializeService()
        {
            return true;
        }

        /// <summary>
        /// Returns the version of the service.
        /// </summary>
        /// <returns>Version number of the service</returns>
        public virtual int GetVersion() { return Convert.ToInt32(ServiceVersion()); }

        /// <summary>
        /// Returns the version of the customizing dll and some extra information.
        /// </summary>
        /// <returns>Version number of the customizing dll</returns>
        public string GetCustomizingInfo()
        {
            if (Environment == null)
            {
                return "Environment not initialized!";
            }
            if (Environment.CustomizingManager == null)
            {
                return "CustomizingManager not initialized!";
            }

            string valid = Environment.CustomizingManager.CustomizingIsValid ? "Valid" : "Invalid";

            string creator = "?";
            CustomizingClass customizing = Environment.CustomizingManager.GetCurrentRelease();
            if (customizing != null)
            {
                string name = "Unkown user";
                if (customizing.CreateSession != null && customizing.CreateSession.Login != null)
                {
                    name = customizing.CreateSession.Login.ToString();
                }
                creator = string.Format("{0} at {1}", name, customizing.CreationTimeStamp.ToString("yyyy.MM.dd HH:mm:ss"));
            }

            return string.Format("Customizing Version {0} ({1}). {2}. Compiled by: {4}. File:{3}", Environment.CustomizingManager.CurrentCustomizingVersion, Environment.CustomizingManager.CurrentCustomizingVersionComment, valid, Environment.CustomizingManager.CurrentAssemblyFileName, creator);
        }

        /// <summary>
        /// initializes if service has been destroyed or other problems occur after initialization.
        /// </summary>
        /// <param name="errorContainer">errorContainer</param>
        /// <returns>bool</returns>
        protected virtual bool InitializeIfNecessary( ErrorContainer errorContainer)
        {
            // The environment can be unregistered at any time by
            // Environment_ActiveSessionTerminated. Every service method therefore calls this
            // first, and it registers again on demand.
            bool result = ServiceEnvironment.IsRegistered(this);
            if (!result)
            {
                string initError;
                result = Initialize(out initError);
                if (!result)
                {
                    if (errorContainer != null)
                    {
                        errorContainer.SetErrorCode(BroadcastErrorCodes.InternalCustomizingError, initError);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Occures if session is terminated
        /// </summary>
        /// <param name="sender">Event sender</param>
        private void Environment_ActiveSessionTerminated(IUBIKSession sender)
        {
            // Unregistering first makes the next call to InitializeIfNecessary build a fresh
            // environment instead of using the one being terminated here.
            ServiceEnvironment.UnRegisterService(this);

            if (Environment != null && Environment.Active()) { Environment.Terminate(); }
            Environment = null;
            ID = Guid.Empty;
        }

        /// <summary>
        /// Helper method to lookup the application context object.
        /// </summary>
        /// <param name="environment">current cyvivex environment</param>
        /// <param name="appName">application name</param>
        /// <returns>Application context object or null</returns>
        public static ApplicationContext GetApplicationContext(CYVIVEXEnvironment environment, string appName)
        {
            if (environment != null && !String.IsNullOrEmpty(appName))
            {
                try
                {
                    CYVIVEXClassList<ContentClass> list = environment.CYVIVEXDataFactory().GetContentObjects(ApplicationContext.SystemMetaClass(environment), appName);
                    if (list.Count > 0)
                    {
                        // Only the first match by name is used. If the first match is not an
                        // ApplicationContext, null is returned even if a later entry would match.
                        if (list[0] is ApplicationContext) return (ApplicationContext)(object)list[0];
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(833, null, ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Virtual for potential overload
        /// </summary>
        /// <param name="application">the application context</param>
        /// <param name="contextName">context name</param>
        /// <returns>context object or null</returns>
        protected virtual Context GetContextObject(ApplicationContext application, string contextName)
        {
            return application.Context(contextName);
        }

        /// <summary>
        /// Virtual for potential overload
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="contentObject">content object output</param>
        /// <param name="errorContainer">Container collecting errorcodes and texts</param>
        /// <returns>bool</returns>
        protected virtual bool GetContentObject(string id, out ContentClass contentObject, ErrorContainer errorContainer)
        {
            contentObject = null;
            Guid idGuid;
            if (Guid.TryParse(id, out idGuid))
            {
                contentObject = Environment.CYVIVEXDataFactory().ContentObject(idGuid);
                if (contentObject == null)
                {
                    // The lookup error is set only for well-formed ids. Malformed ids get
                    // ParserFailure, so clients can tell the two cases apart.
                    errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidUID, string.Format("No content object found with id = {0}", id));
                }
                return contentObject != null;
            }
            else
            {
                errorContainer.SetErrorCode(BroadcastErrorCodes.ParserFailure, string.Format("uid has invalid guid format: {0}", id));
                return false;
            }
        }

        /// <summary>
        /// Returns an empty view sorted list filled with all content objects retrieven from parameter.
        /// </summary>
        /// <param name="children"></param>
        /// <returns></returns>
        protected static List<ViewSortInformation> ConvertToViewSortedList(CYVIVEXClassList<ContentClass> children)
        {
            List<ViewSortInformation> result = new List<ViewSortInformation>();
            if (children != null)
            {
                foreach (ContentClass child in children)
                {
                    result.Add(new ViewSortInformation(child, 0, 0));
                }
            }
            return result;
        }

        /// <summary>
        /// virtual method for potential overload.
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="contextName">context name</param>
        /// <param name="application">app context output</param>
        /// <param name="context">context output</param>
        /// <param name="errorContainer">container to carry errors</param>
        /// <returns>bool</returns>
        protected virtual bool GetApplicationAndContext(string appName, string contextName, out ApplicationContext application, out Context context, ErrorContainer errorContainer)
        {
            application = null;
            context = null;

            try
            {
                if (!string.IsNullOrEmpty(appName) && !string.IsNullOrEmpty(contextName))
                {
                    application = GetApplicationContext(Environment, appName);
                    if (application != null)
                    {
                        context = GetContextObject(application, contextName);

                        if (context != null)
                        {
                            return true;
                        }
                        else
                        {
                            // errorContainer may be null. DownloadDocument passes null, so
                            // failures there are not reported.
                            if (errorContainer != null) errorContainer.SetErrorCode(BroadcastErrorCodes.Context_NotFound, string.Format("Could not find Application={0}, Conext={1}", appName, contextName));
                        }
                    }
                    else
                    {
                        if (errorContainer != null) errorContainer.SetErrorCode(BroadcastErrorCodes.ApplicationContext_NotFound, string.Format("Could not find Application={0}", appName));
                    }
                }
            }
            catch (Exception)
            {
                // pass the exception to top 
            }
            return false;
        }

        /// <summary>
        /// Virtual method here to provide the option for overloading and use the content abstract of different flavors.
        /// Object needs to be saved separately.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="content">Content ID</param>
        /// <param name="writeAccess">Write access</param>
        /// <param name="abstractObject">Result object</param>
        /// <param name="errorContainer">Container for error codes</param>
        /// <returns>Success</returns>
        protected virtual bool GetAbstractContent(Context context, ContentClass content, bool writeAccess, out ScopedContentAbstract abstractObject, ErrorContainer errorContainer)
        {
            abstractObject = null;

            if (context != null && content != null)
            {
                abstractObject = context.AbstractContent(content);
                if (abstractObject == null)
                {
                    // The message reports the writeAccess flag as "lock". The lookup itself uses
                    // only the context and the content.
                    errorContainer.SetErrorCode(BroadcastErrorCodes.ContentObjectNotFound, string.Format("Could not find scope={0}, lock={1}, id={2}.", context.Name, writeAccess, content.ID.ToString()));
                }

                return abstractObject != null;
            }
            return false;
        }

        #region Stable methods

        #region Authenticate

        /// <summary>
        /// Returns the token ID of an object which is representing a plausible authentication.
        /// </summary>
        /// <returns>Authentication</returns>
        public virtual string Authenticate()
        {
            ErrorContainer result = new BroadcastEnvelope();
            string deviceName = WebOperationContext.Current.IncomingRequest.Headers["deviceName"];
            string loginName = WebOperationContext.Current.IncomingRequest.Headers["loginName"];
            string password = WebOperationContext.Current.IncomingRequest.Headers["password"];
            string serviceVersion = WebOperationContext.Current.IncomingRequest.Headers["serviceVersion"];
            string authentication = null;
            if (InitializeIfNecessary(result))
            {
                authentication = Environment.CreateAuthentificationToken(deviceName, loginName, password, serviceVersion, result);
            }

            if (authentication != null)
            {
                // The literal "password" is logged in place of the real password.
                CyvivexServiceLogger.LogServiceCall(c_MethodAuthenticate, MethodBase.GetCurrentMethod(), new object[] { deviceName, loginName, "password" }, authentication);
                return authentication;
            }

            // A failed login returns null, with no status code and no error text sent to the
            // client.
            return null;
        }

        #endregion

        #region MetaDefinitions

        /// <summary>
        /// Returns the CYVIVEX V1 meta definition which is stored in the xml container (TmpTypes).
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="authentication">The result of the login ID.</param>
        /// <param name="version"></param>
        internal virtual BCMetaDefinitions  GetMetaDefinitions(string appName, string contextName, string authentication, int version, out CYVIVEXSession session)
        {
            session = null;
            BCMetaDefinitions result = new BCMetaDefinitions();
            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    ApplicationContext application;
                    Context context;
                    // retrieve appcontext and context

                    if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                    {
                        // authentication required
                        if (Environment.ValidTokenID(authentication, result, out session))
                        {
                            MetaDefinitionSerializedItem serializedTypesInfo = null;
                            string meta = context.MetaDefinitionsXML;

                            // check if context has valid metadefinitions
                            ServiceVersions desiredServiceVersion = DataEvaluator.ConvertToServiceVersion(version);
                            if (!string.IsNullOrEmpty(meta))
                            {
                                serializedTypesInfo = CYVIVEXSerializer.DeSerializeMetaDefinitionXMLItem(meta);
                                // A stored XML that cannot be deserialized leaves result.OK false,
                                // so the fallback evaluation below runs.
                                if (serializedTypesInfo != null)
                                {
                                    ServiceVersions foundVersion = DataEvaluator.ConvertToServiceVersion(serializedTypesInfo.GetServiceVersion());

                                    // Downgrade metadefinition if needed
                                    if (foundVersion > desiredServiceVersion)
                                    {
                                        serializedTypesInfo = DataEvaluator.DownGradeMetaDefinitionToVersion(serializedTypesInfo, desiredServiceVersion);
                                        foundVersion = DataEvaluator.ConvertToServiceVersion(serializedTypesInfo.GetServiceVersion());
                                    }

                                    

                                    // After a downgrade, the version is read again, because
                                    // DownGradeMetaDefinitionToVersion may not reach the desired
                                    // version. If the stored definition is older than requested,
                                    // it is also rejected here and the types are rebuilt below.
                                    if(serializedTypesInfo != null && foundVersion == desiredServiceVersion)
                                    {
                                        result.Data = DataEvaluator.TranslateInternationalTexts(serializedTypesInfo.MetaDefinitions, serializedTypesInfo.AdminInfoTag.MultiLanguageItems, Environment.GetCurrentLanguage());
                                        result.SelectiveLists = DataEvaluator.TranslateInternationalTexts(serializedTypesInfo.SelectiveLists, Environment.GetCurrentLanguage());
                                        result.Version = context.Version;
                                        result.VersionTimeStamp = context.UpdateTimeStamp;
                                        result.OK = true;
                                    }
                                    else
                                    {
                                        serializedTypesInfo = null;
                                        result.OK = false;
                                    }
                                }
                            }

                            // create types if context has empty metadefinitions slot
                            if (!result.OK)
                            {
                                #region Evaluate types
                                
                                // Fallback path: the types are evaluated freshly from the context.
                                // Version -1 and the current time signal to the client that this
                                // is not a stored, versioned definition.
                                serializedTypesInfo = DataEvaluator.EvaluateMetaDefinitions(context, (int)desiredServiceVersion);

                                result.Data = serializedTypesInfo.MetaDefinitions;
                                result.SelectiveLists = serializedTypesInfo.SelectiveLists;
                                result.OK = true;
                                result.Version = -1;
                                result.VersionTimeStamp = System.DateTime.Now;
                                #endregion
                            }
                        }
                        else
                        {
                            // authentification error
                            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(820, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }

            CyvivexServiceLogger.LogServiceCall(c_MethodGetMetaDefintion, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, authentication }, result);
            return result;
        }

        #endregion

        #region GetContent

        /// <summary>
        /// Returns the content object by its internal ID. If no scope or lockContent is used this is the latest version of the content.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="id">Internal ID</param>
        /// <param name="lockContent">lock flag</param>
        /// <param name="authentication">The result of the login ID.</param>
        /// <param name="version"></param>
        /// <returns>Blob which containes CYVIVEXContent</returns>
        public virtual BCDataShipment GetContent(string appName, string contextName, string id, string lockContent, string authentication, int version)
        {
            BCDataShipment result = new BCDataShipment();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);
                    // Only the exact string "1" requests a write scope. This flag is computed but
                    // not passed on further here.
                    bool writeScope = lockContent == "1";

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            ContentClass contentObject = null;
                            if (GetContentObject(id, out contentObject, result))
                            {
                                CyvivexContent data = CYVIVEXContent.ToCyvivexContent(context, contentObject, version);
                                if (data != null)
                                {
                                    result.Data = data;
                                    result.OK = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }

                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(822, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }

            CyvivexServiceLogger.LogServiceCall(c_MethodGetContent, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, id, lockContent }, result);
            return result;
        }

        #endregion

        #region GetInfrastucture

        /// <summary>
        /// Returns complete infrastructure.
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="contextName">context name</param>
        /// <param name="authentication">authentication token</param>
        /// <param name="version">service version</param>
        internal virtual BCDataShipments GetInfrastructure(string appName, string contextName, string authentication,int version)
        {
            BCDataShipments result = CreateContentCollection(appName, contextName, authentication, true, false ,version);

            CyvivexServiceLogger.LogServiceCall(c_MethodGetInfrastructure, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, authentication }, result);

            return result;
        }

        #endregion

        #region GetRootObjects

        /// <summary>
        /// Returns all root objects.
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="contextName">context name</param>
        /// <param name="authentication">authentication token</param>
        /// <param name="version">version</param>
        internal virtual BCDataShipments GetRootObjects(string appName, string contextName, string authentication, int version)
        {
            BCDataShipments result = CreateContentCollection(appName, contextName, authentication, false, true, version);

            CyvivexServiceLogger.LogServiceCall(c_MethodGetRootObjects, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, authentication }, result);

            return result;
        }

        #endregion

        #region CreateContentCollection
        /// <summary>
        /// Returns a collection of results against the given parameters.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="authentication">The authentication token</param>
        /// <param name="infrastructure">Content collection must contain infrastructure</param>
        /// <param name="rootObjects">Content collection must contain root objects</param>
        /// <param name="version">Desired version to return</param>
        private BCDataShipments CreateContentCollection(string appName, string contextName, string authentication, bool infrastructure, bool rootObjects, int version)
        {
            BCDataShipments result = new BCDataShipments();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    List<CyvivexContent> data = new List<CyvivexContent>();

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            List<ViewSortInformation> list = null;
                            if (infrastructure)
                            {
                                // The infrastructure is returned unsorted, with every entry given
                                // sort values 0, 0 by ConvertToViewSortedList.
                                list = ConvertToViewSortedList( application.Infrastructure(context));
                            }
                            else
                            {
                                if (rootObjects)
                                {
                                    list = context.SortedRootObjects();
                                }
                            }

                            // list is null only when both flags are false. GetInfrastructure and
                            // GetRootObjects always set exactly one of them.
                            foreach ( ViewSortInformation ovf in list)
                            {
                                CyvivexContent res = CYVIVEXContent.ToCyvivexContent(context, ovf, version);
                                if (res != null)
                                {
                                    data.Add(res);
                                }
                            }

                            // Returning an empty list is treated as an error, not as success with
                            // no data.
                            if (data.Count > 0)
                            {
                                result.OK = true;
                                result.Data = data.ToArray();
                            }
                            else
                            {
                                result.SetErrorCode(BroadcastErrorCodes.InvalidContext, string.Format("No content available."));
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }


                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(823, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }

            return result;
        }
        #endregion

        #region GetNextContentLevelDefinitions

        /// <summary>
        /// Returns the meta definition of the second next level from the given owner.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="ownerID">Content ID which will be used as owner for the next level.</param>
        /// <param name="authentication">Authentication which is result of login ID.</param>
        /// <returns>BCDataShipment</returns>
        public virtual BCContentDefinition GetNextContentLevelDefinitions(string appName, string contextName, string ownerID, string authentication)
        {
            BCContentDefinition result = new BCContentDefinition();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            CYVIVEXClassList<ContentClass> children = NextContextLevel(application, context, ownerID, result);

                            if (children != null)
                            {
                                // Zero children still counts as OK with Data left unset, so the
                                // client can tell a leaf node from an error.
                                if (children.Count > 0)
                                {
                                    List<ContentDefinition> list = new List<ContentDefinition>();
                                    foreach (ContentClass child in children)
                                    {
                                        list.Add(new ContentDefinition(child));
                                    }

                                    result.Data = list.ToArray();
                                }



                                result.OK = true;
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }


                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(824, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }

            CyvivexServiceLogger.LogServiceCall(c_MethodGetNextContentLevelDefinitions, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, ownerID }, result);

            return result;
        }

        #endregion

        #region GetNextContentLevel
        /// <summary>
        /// Calls for EvaluateContentLevel
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="contextName">context name</param>
        /// <param name="ownerID">content id</param>
        /// <param name="authentication">authentication token</param>
        /// <param name="version">requested version</param>
        internal virtual BCDataShipments GetNextContentLevel(string appName, string contextName, string ownerID, string authentication, int version)
        {
            return EvaluateContentLevel(appName, contextName, ownerID, authentication, true , version);
        }

        /// <summary>
        /// Returns all objects on the previous level from the given content.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="ownerID">Content ID from which the previous level is taken.</param>
        /// <param name="authentication">Result of the login method</param>
        /// <param name="version">version</param>
        /// <returns>CYVIVEXContentCollection</returns>
        internal virtual BCDataShipments GetPreviousContentLevel(string appName, string contextName, string ownerID, string authentication, int version)
        {
            return EvaluateContentLevel(appName, contextName, ownerID, authentication, false ,version);
        }

        /// <summary>
        /// Evaluates either next level or previous level depending from the parameter.
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="contextName">context name</param>
        /// <param name="ownerID">content object id taken as basis</param>
        /// <param name="authentication">authentication token</param>
        /// <param name="evaluateChildLevel">true will evaluate next level, false will navigate to previous level.</param>
        /// <param name="version">requested version</param>
        /// <returns>BCDataShipments</returns>
        private BCDataShipments EvaluateContentLevel(string appName, string contextName, string ownerID, string authentication, bool evaluateChildLevel, int version)
        {
            BCDataShipments result = new BCDataShipments();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            List<ViewSortInformation> evaluationResult = EvaluateContextLevel(application, context, ownerID, evaluateChildLevel, result);

                            // An empty level leaves OK false, and the error code comes from
                            // EvaluateContextLevel.
                            if (evaluationResult != null && evaluationResult.Count > 0)
                            {
                                List<CyvivexContent> cyvivexContents = new List<CyvivexContent>();
                                foreach (ViewSortInformation ovf in evaluationResult)
                                {
                                    CyvivexContent cyvivexContent = CYVIVEXContent.ToCyvivexContent(context, ovf, version);
                                    if (cyvivexContent != null)
                                    {
                                        cyvivexContents.Add(cyvivexContent);
                                    }
                                }
                                result.Data = cyvivexContents.ToArray();
                                result.OK = true;
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(825, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }
            var methodId = c_MethodGetNextContentLevel;
            if (!evaluateChildLevel)
                methodId = c_MethodGetPreviousContentLevel;
            CyvivexServiceLogger.LogServiceCall(methodId, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, ownerID }, result);


            return result;
        }

        #endregion

        #region Deprecating methods for 2.0.0.2
        /// <summary>
        /// Remove all environments according to session. Refacturing for encapsulation reasons.
        /// </summary>
        public void DestroyAll() { ServiceEnvironment.DestroyAll(); CyvivexServiceLogger.LogServiceCall(c_MethodGetNextContentLevel, MethodBase.GetCurrentMethod(), null, null); }

        /// <summary>
        /// Download the document according to the current document type. Different service versions may deliver diffrent file format.
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        protected virtual Stream DownloadToStream(string fullPath)
        {
            if (!String.IsNullOrEmpty(fullPath))
            {
                return Environment.FileSystem.DownloadToStream(fullPath);
            }
            return null;
        }
        #endregion

        #region DownloadDocument

        /// <summary>
        /// Downloads a document if it exists.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="authentication">The result of the login ID</param>
        /// <param name="version"></param>
        /// <returns>Stream</returns>
        internal virtual Stream DownloadDocument(string appName, string contextName, string documentId, string authentication, int version)
        {
            ErrorContainer result = new BCDataShipment();
            if (!InitializeIfNecessary(result))
            {
                CyvivexServiceLogger.LogServiceCall(c_MethodDownloadDocument, MethodBase.GetCurrentMethod(), null, null);
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                return new MemoryStream();
            }

            Stream outputStream = null;
            if ( Environment.ValidTokenID(authentication,result))
            {
                ApplicationContext application = null;
                Context context = null;
                // null is passed as the error container, so a missing application or context gives
                // an empty stream with no error status.
                if (GetApplicationAndContext(appName, contextName, out application, out context, null))
                {
                    DocumentContentAbstract tmpSca = CreateDocumentContentAbstract(documentId, result, context);

                    if ( tmpSca != null && tmpSca.OriginContent!=null && tmpSca.OriginContent is DocumentClass)
                    {
                        DocumentClass doc = tmpSca.OriginContent as DocumentClass;
                        // Local documents are read from LocalFullPath, and all others from
                        // FullPath.
                        if (doc.IsLocalDoc)
                        {
                            outputStream = DownloadToStream(doc.LocalFullPath);
                        }
                        else
                        {
                            outputStream = DownloadToStream(doc.FullPath);
                        }
                    }
                }
            }
            else
            {
                // authentification error
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
            }

            CyvivexServiceLogger.LogServiceCall(c_MethodDownloadDocument, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, documentId }, null);
            // Callers always get a stream. An empty MemoryStream covers failed auth, a missing
            // document and a missing file alike, and only the status code tells these apart.
            if (outputStream == null)
            {
                return new MemoryStream();
            }

            return outputStream;
        }
        #endregion

        #region UploadDocument

        /// <summary>
        /// Uploads a document. Headers: 'documentId', 'contextName', 'context', 'fileTypeValue', 'appName', 'authentication'
        /// </summary>
        /// <param name="stream">Stream</param>
        /// <returns>BroadcastEnvelope</returns>
        public virtual BroadcastEnvelope UploadDocument(Stream stream)
        {
            BroadcastEnvelope result = new BroadcastEnvelope();

            if (InitializeIfNecessary(result))
            {
                result.SetEnvironmentInformation(Environment);

                string appName = WebOperationContext.Current.IncomingRequest.Headers[APP_NAME_HEADER];
                string documentId = WebOperationContext.Current.IncomingRequest.Headers[DOCUMENT_ID_HEADER];
                string authentication = WebOperationContext.Current.IncomingRequest.Headers[AUTHENTIFICATION_HEADER];
                string contextName = WebOperationContext.Current.IncomingRequest.Headers[CONTEXT_NAME_HEADER];
                string fileTypeValue =  WebOperationContext.Current.IncomingRequest.Headers[FILE_TYPE_HEADER];
                try
                {
                    // The file type header may arrive URI-escaped. If unescaping fails, the raw
                    // header value is kept.
                    fileTypeValue = Uri.UnescapeDataString(fileTypeValue);
                }
                catch (Exception)
                {
                    // uri may not be escaped properly. Go on without.
                }

                CYVIVEXSession currentSession = null;

                // authentication required
                if (Environment.ValidTokenID(authentication, result, out currentSession))
                {
                    ApplicationContext application = null;
                    Context context = null;
                    if ( GetApplicationAndContext(appName, contextName, out application, out context, result))
                    {
                        InternalUploadFile(stream, result, documentId, fileTypeValue, context , currentSession);
                    }
                }
                else
                {
                    // authentification error
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                }
            }

            CyvivexServiceLogger.LogServiceCall(c_MethodUploadDocument, MethodBase.GetCurrentMethod(), null, result);

            return result;
        }

        /// <summary>
        /// forces file extension type to start with the separator. , File.pdf => .pdf
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        protected static string FixFileExtensionString(string fileExtension)
        {
            if (string.IsNullOrEmpty(fileExtension))
            {
                throw new ArgumentNullException();
            }

            // For example, "pdf" becomes ".pdf", and ".pdf" stays unchanged. A null or empty value
            // throws.
            if (!fileExtension.StartsWith(EXTENSION_SEPARATOR)) return EXTENSION_SEPARATOR + fileExtension;
            return fileExtension;
        }

        /// <summary>
        /// Virtual method in case of file upload.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="docID"></param>
        /// <param name="extension"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected virtual string SaveStreamToTemporaryFile(Stream stream, Guid docID, string extension, ErrorContainer result)
        {
            try
            {
                //get new generated file path
                string fileName = Environment.FileSystem.GetFilePath(DocumentTypes.Unknown, docID, FixFileExtensionString(extension));
                // The request body is parsed as multipart, and only the file part's bytes are
                // stored, not the raw stream.
                MultipartParser mp = new MultipartParser(stream);
                byte[] data = mp.FileContents;
                MemoryStream mem = new MemoryStream(data);

                //save file to target directory
                if (Environment.FileSystem.UploadFromStream(fileName, mem))
                {
                    return fileName;
                }
                result.SetErrorCode(BroadcastErrorCodes.UpdateFailure, ERROR_WRITING_CLOUD_FILE_TEXT);
                CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 0, ERROR_WRITING_CLOUD_FILE_TEXT, this);
            }
            catch (Exception ex)
            {
                // The request stream is closed only on exception.
                if (stream != null) stream.Close();
                result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                CYVIVEXKernel.LogException(826, this, ex);
            }

            return null;
        }

        private DocumentContentAbstract CreateDocumentContentAbstract(string documentId, ErrorContainer result, Context context)
        {
            ContentClass contentObject = null;
            if (GetContentObject(documentId, out contentObject, result))
            {
                DocumentClass doc = contentObject as DocumentClass;
                if (doc != null)
                {
                    ScopedContentAbstract tmpSca = null;
                    if (GetAbstractContent(context, doc, true, out tmpSca, result))
                    {
                        DocumentContentAbstract tmpDca = tmpSca as DocumentContentAbstract;
                        if (tmpDca != null)
                        {
                            return tmpDca;
                        }
                    }
                    else
                    {
                        result.SetErrorCode(BroadcastErrorCodes.InvalidUID, ERROR_CONTENTOBJECT_NOT_FOUND);
                        CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 0, ERROR_CONTENTOBJECT_NOT_FOUND, this);
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Virtual method for potential overloading needs to return an editable content.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="result"></param>
        /// <param name="documentId"></param>
        /// <param name="fileTypeValue"></param>
        /// <param name="context"></param>
        /// <param name="currentSession"></param>
        /// <returns></returns>
        protected virtual ContentClass InternalUploadFile(Stream stream, BroadcastEnvelope result, string documentId, string fileTypeValue, Context context, CYVIVEXSession currentSession)
        { 
            //file extension MUST always be unique.
            //There is no backlink from file extension to meta class id

            Guid id;
            if (Guid.TryParse(documentId, out id))
            {
                DocumentContentAbstract tmpDca = CreateDocumentContentAbstract(documentId, result, context);
                if (tmpDca != null)
                {
                    return ProcessUploadFile(tmpDca, stream, result, fileTypeValue, currentSession);
                }
            }

            return null;
        }

        /// <summary>
        /// Stores the uploaded file for the document and saves the document with it.
        /// </summary>
        protected virtual ContentClass ProcessUploadFile(DocumentContentAbstract tmpDca, Stream stream, BroadcastEnvelope result, string fileTypeValue, CYVIVEXSession currentSession)
        {
                    // Set file type is necessary for retrieving the correct file extension.
                    tmpDca.FileTypeValue = fileTypeValue;

                    string extension = tmpDca.GetFileTypeExtension(Environment);

                    if (!string.IsNullOrEmpty(extension))
                    {
                        string fileName = SaveStreamToTemporaryFile(stream, tmpDca.UID, extension, result);

                        if (!string.IsNullOrEmpty(fileName))
                        {
                            tmpDca.DocumentTempPath = fileName;
                            tmpDca.DocumentIsLocal = true;
                            result.OK = tmpDca.UpdateAndSaveOriginContent(CYVIVEXContent.CreateObjectUpdateInfo(currentSession, null));
                            // The response is set to 201 Created with the stored file's URI, even
                            // if UpdateAndSaveOriginContent returned false and OK is false.
                            WebOperationContext.Current.OutgoingResponse.SetStatusAsCreated(Environment.FileSystem.GetUri(fileName));
                            return tmpDca.OriginContent as ContentClass;
                        }
                    }
                    else
                    {
                        result.SetErrorCode(BroadcastErrorCodes.ParserFailure, ERROR_UNKNOWN_FILE_EXTENSION);
                        CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 0, ERROR_UNKNOWN_FILE_EXTENSION, this);
                    }

            return null;
        }

        #endregion

        #region UpdateContents
        /// <summary>
        /// Updates the contents with its properties but without structural changes.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="authentication">The result of the login ID</param>
        /// <param name="dataShipments">Updated contents and their new propertiy values</param>
        /// <returns>BCUpdateContentsResult which contains the number of updates</returns>
        public virtual BCUpdateContentsResult UpdateContents(string appName, string contextName, string authentication, CyvivexContent[] dataShipments)
        {
            BCUpdateContentsResult result = new BCUpdateContentsResult();

            if (InitializeIfNecessary(result))
            {
                bool success = false;
                int updateCount = 0;
                BroadcastErrorCodes errorCode = BroadcastErrorCodes.OK;
                string errorText = string.Empty;
                List<UpdateContentResult> updateContentResults = new List<UpdateContentResult>();

                try
                {
                    result.SetEnvironmentInformation(Environment);

                    CYVIVEXSession currentSession = null;
                    // authentication required
                    if (Environment.ValidTokenID(authentication, result, out currentSession))
                    {
                        ApplicationContext application = null;
                        Context context = null;
                        // retrieve appcontext and context

                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            bool localSuccess = true;
                            // A null dataShipments array throws here and is reported as
                            // InternalException by the catch below.
                            foreach (CyvivexContent data in dataShipments)
                            {
                                UpdateContentDiagnostics diagnostics = UpdateDataShipment(data, context, currentSession);

                                updateContentResults.Add(diagnostics.UpdateContentResult);
                                updateCount += diagnostics.UpdateCount;
                                // The whole batch succeeds only if every shipment succeeds, but
                                // every shipment is still processed after a failure. Error codes
                                // from all shipments are accumulated through SetErrorCodes.
                                localSuccess = localSuccess && diagnostics.Success;
                                result.SetErrorCodes(diagnostics.ErrorCode, diagnostics.ErrorText);
                            }
                            success = localSuccess;
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }
                }
                catch (Exception ex)
                {
                    errorCode = BroadcastErrorCodes.InternalException;
                    errorText = ex.Message;
                    result.SetErrorCode(errorCode, errorText);
                    CYVIVEXKernel.LogException(827, this, ex);
                }

                result.SetSuccess(success);
                result.UpdateContentResults = updateContentResults.ToArray();
                result.Records = updateCount;
            }


            CyvivexServiceLogger.LogServiceCall(c_MethodUpdateContents, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, authentication, dataShipments }, result);

            return result;
        }

        #endregion

        #region UpdateContent
        /// <summary>
        ///  Updates a content with its properties but without structural changes.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="authentication">The result of the login ID</param>
        /// <param name="dataShipment">Updated content and its new property values</param>
        /// <returns>BCUpdateContentResult which contains the value "Success" of the service call</returns>
        public virtual BCUpdateContentResult UpdateContent(string appName, string contextName, string authentication, CyvivexContent dataShipment)
        {
            BCUpdateContentResult result = new BCUpdateContentResult();
            if (InitializeIfNecessary(result))
            {
                bool success = false;
                int updateCount = 0;

                UpdateContentResult updateContentResult = null;
                try
                {
                    // A static lock, so single-content updates are serialized across all service
                    // instances. The batch UpdateContents does not take this lock.
                    lock (updateObjectLock)
                    {
                        result.SetEnvironmentInformation(Environment);

                        CYVIVEXSession currentSession = null;
                        // authentication required
                        if (Environment.ValidTokenID(authentication, result, out currentSession))
                        {
                            ApplicationContext application = null;
                            Context context = null;
                            // retrieve appcontext and context

                            if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                            {
                                // update
                                UpdateContentDiagnostics diagnostics = UpdateDataShipment(dataShipment, context, currentSession);
                                result.SetErrorCodes(diagnostics.ErrorCode, diagnostics.ErrorText);
                                success = diagnostics.Success;
                                updateCount = diagnostics.UpdateCount;

                                updateContentResult = diagnostics.UpdateContentResult;
                            }
                        }
                        else
                        {
                            // authentification error
                            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                        }
                    }

                }
                catch (Exception ex)
                {
                    BroadcastErrorCodes errorCode = BroadcastErrorCodes.InternalException;
                    string errorText = ex.Message;
                    result.SetErrorCode(errorCode, errorText);
                    CYVIVEXKernel.LogException(828, this, ex);
                }
                result.UpdateContentResult = updateContentResult;
                result.SetSuccess(success);
                result.Records = updateCount;
            }

            CyvivexServiceLogger.LogServiceCall(c_MethodUpdateContent, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, authentication, dataShipment }, result);

            return result;
        }

        #endregion

        #region CreateContent
        /// <summary>
        /// Creates a content.
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="contextName">Context name</param>
        /// <param name="ownerID">ID from owner of which the new content will be a child</param>
        /// <param name="authentication">The result of the login ID.</param>
        /// <param name="dataShipment">Created content and its property values</param>
        /// <returns>BCCreateContentResult which contains the value of the new internal ID and "Success" of the service call</returns>
        public BCCreateContentResult CreateContent(string appName, string contextName, string ownerID, string authentication, CyvivexContent dataShipment)
        {
            BCCreateContentResult result = new BCCreateContentResult();
            if (InitializeIfNecessary(result))
            {
                UpdateContentDiagnostics diagnostics = null;
                CreateContentResult createResult = null;
                bool success;
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    // A static lock, so content creation is serialized across all service
                    // instances, from the auth check through attaching to the owner.
                    lock (createNewInstanceLock)
                    {
                        CYVIVEXSession currentSession = null;

                        // authentication required
                        if (Environment.ValidTokenID(authentication, result, out currentSession))
                        {
                            // A shipment whose MetaClassID is the empty Guid is skipped without
                            // setting an error code. The result then reports failure with Records
                            // = 0 and no explanation for the client.
                            if (dataShipment != null && !(new Guid()).Equals(dataShipment.MetaClassID))
                            {
                                ApplicationContext application = null;
                                Context context = null;
                                // retrieve appcontext and context

                                if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                                {
                                    InternalCreateContent(ownerID, dataShipment, result, ref diagnostics, ref createResult, context, currentSession);
                                }
                            }
                        }
                        else
                        {
                            // authentification error
                            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                        }
                    }
                }
                catch (Exception ex)
                {
                    BroadcastErrorCodes errorCode = BroadcastErrorCodes.InternalException;
                    string errorText = ex.Message;
                    result.SetErrorCode(errorCode, errorText);
                    CYVIVEXKernel.LogException(829, this, ex);
                }
                // Creation counts as successful only if the object was created and added to its
                // owner. When no property values were sent, diagnostics stays null and counts as
                // success, so a bare create without properties still reports true.
                success = (createResult != null ? createResult.Created : false) && (diagnostics != null ? diagnostics.Success : true);

                result.CreateContentResult = createResult;

                result.SetSuccess(success);
                result.Records = diagnostics != null ? diagnostics.UpdateCount : 0;
            }


            CyvivexServiceLogger.LogServiceCall(c_MethodCreateContent, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, authentication, ownerID, dataShipment }, result);

            return result;
        }

        #endregion CreateContent

        #region create instance
        /// <summary>
        /// Create instance is a control method. It assumes a correct environment and
        /// receives only serialized basic dota/core (CyvivexContent) objects. It instantiates the contentclass and 
        /// deserializes the data shipment. Obejcts are stored separately. The owner needs storage permission.
        /// </summary>
        /// <param name="ownerID"></param>
        /// <param name="dataShipment"></param>
        /// <param name="result"></param>
        /// <param name="diagnostics"></param>
        /// <param name="context"></param>
        /// <param name="createContentResult"></param>
        /// <param name="currentSession"></param>
        /// <returns></returns>
        protected virtual ContentClass InternalCreateContent(string ownerID, CyvivexContent dataShipment, ErrorContainer result, ref UpdateContentDiagnostics diagnostics, ref CreateContentResult createContentResult, Context context, CYVIVEXSession currentSession)
        {
            IUBIKDataFactory factory = (IUBIKDataFactory)Environment.DataFactory;
            ContentClass newCC = null;

            ContentClass owner = null;
            if (GetContentObject(ownerID, out owner, result))
            {
                if (context.View != null)
                {
                    MetaClass childMC = factory.MetaClass(dataShipment.MetaClassID);
                    MetaClass mcUsed = null;
                    if (childMC != null)
                    {
                        if (context.CreationAllowed(owner.MetaClass,childMC, out mcUsed))
                        {
                            IObjectUpdateInformation toCreate1 = CYVIVEXContent.CreateObjectUpdateInfo(currentSession, dataShipment);
                            // The instance is created from mcUsed, the meta class returned by
                            // CreationAllowed, not from the requested childMC, so the two may
                            // differ.
                            newCC = (ContentClass)mcUsed.CreateNewInstance();

                            if (newCC != null)
                            {
                                // The client-supplied UID is taken over before the first save.
                                // After the second save, dataShipment.UID is replaced with
                                // newCC.UID, and OriginID keeps the client value so the client can
                                // map its id to the server id.
                                newCC.UID = dataShipment.UID;
                                newCC.Save(toCreate1);
                            }

                            if (newCC != null && newCC.IsSaved())
                            {
                                createContentResult = new CreateContentResult();

                                //GetDomain doesn't work for root objects! parent is null, so add these objects by context only.
                                IView viewToHandle = context.View;

                                // If the object cannot be attached to its owner, it is deleted
                                // again where allowed, so no orphan saved object is left behind.
                                // If deletion is refused or fails, only a warning is logged and
                                // the object stays in storage.
                                if (!viewToHandle.AddElement(owner, newCC))
                                {
                                    bool deleted = false;
                                    if (newCC.DeleteAllowed()) deleted = newCC.Delete();

                                    if (!deleted)
                                    {
                                        // Level: Warning
                                        string text = "Could not delete object " + dataShipment.UID + " to owner after exception was thrown. Please solve manually!";
                                        CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 0, this, text);
                                    }

                                    BroadcastErrorCodes errorCode = BroadcastErrorCodes.InsertFailure;
                                    string errorText = "Could not add object " + dataShipment.UID + " to owner.";
                                    result.SetErrorCode(errorCode, errorText);
                                }
                                else
                                {
                                    //! not necessary but it seems the clean way!
                                    owner.Save(CYVIVEXContent.CreateObjectUpdateInfo(currentSession, null));
                                    // The second save of the new object comes after the owner is
                                    // saved, so both carry update info from the same session once
                                    // the structural change is done.
                                    newCC.Save(toCreate1);

                                    createContentResult.OriginID = dataShipment.UID;
                                    dataShipment.UID = newCC.UID;



                                    if (dataShipment.PropertyValues != null && dataShipment.PropertyValues.Length != 0)
                                    {
                                        // Property values are applied through the normal update
                                        // path, which looks the object up by dataShipment.UID.
                                        // That is why the UID is swapped to the server id just
                                        // above.
                                        diagnostics = UpdateDataShipment(dataShipment, context, currentSession);
                                        result.SetErrorCodes(diagnostics.ErrorCode, diagnostics.ErrorText);
                                        createContentResult.UpdatePropertyResults = diagnostics.UpdateContentResult.UpdatePropertyResults;
                                    }

                                    createContentResult.ID = newCC.UID;
                                    createContentResult.Created = true;
                                    return newCC;
                                }
                            }
                            else
                            {
                                BroadcastErrorCodes errorCode = BroadcastErrorCodes.ObjectCreationFailed;
                                string errorText = "Could not create object " + dataShipment.UID + ".";
                                result.SetErrorCode(errorCode, errorText);
                            }
                        }
                        else
                        {
                            BroadcastErrorCodes errorCode = BroadcastErrorCodes.UpdateFailure;
                            string errorText = "Can't add this child to this owner in this context.";
                            result.SetErrorCode(errorCode, errorText);
                        }
                    }
                    else
                    {
                        BroadcastErrorCodes errorCode = BroadcastErrorCodes.MetaClassNotFound;
                        string errorText = string.Format("Can't find MetaClass for id {0}.",dataShipment.MetaClassID.ToString());
                        result.SetErrorCode(errorCode, errorText);
                    }
                }
                else
                {
                    BroadcastErrorCodes errorCode = BroadcastErrorCodes.NoView;
                    string errorText = "Could not find contextview for " + context.Name + ".";
                    result.SetErrorCode(errorCode, errorText);
                }
            }
            return null;
        }

        /// <summary>
        /// Virtual method for potential overloading
        /// </summary>
        /// <param name="data">serialized content</param>
        /// <param name="context">current context</param>
        /// <param name="diagnostics">diagnostics container</param>
        /// <param name="checkForPropertyValues">true if property values are mandatory</param>
        /// <returns>true if all data is available</returns>
        protected bool EvaluateDiagnosisParameter(CyvivexContent data, Context context, UpdateContentDiagnostics diagnostics, bool checkForPropertyValues = true)
        {
            if (data == null)
            {
                diagnostics.SetErrorCode(BroadcastErrorCodes.ParserFailure, "update of unspecified content (null) is not possible");
                return false;
            }

            if (checkForPropertyValues)
            {
                if (data.PropertyValues == null || data.PropertyValues.Length == 0)
                {
                    diagnostics.SetErrorCode(BroadcastErrorCodes.ParserFailure, "Propertyvalues for update not specified.");
                    return false;
                }
            }

            if (context == null)
            {
                diagnostics.SetErrorCode(BroadcastErrorCodes.Context_NotFound, "The given context was not found.");
                return false;
            }


            return true;
        }
        #endregion initialize objects

        #region UpdateDataShipment
        /// <summary>
        /// This is the internal update method which is used for all update processes.
        /// Set context value is used to distinguish between clone update and default update process.
        /// Please consider which kind of Cyvivex objects has to be updated and where they are in the tree of update targets.
        /// For example deleted child objects have to call there own update function what will trigger the update of the 
        /// all levels to root.
        /// </summary>
        /// <param name="data">The up to date informatıon that has to changed in database</param>
        /// <param name="context">A string value that is used to determine what type of object will be updated. There  must be </param>
        /// <param name="updateSession">Context of the session that needs update.</param>
        /// <returns>state of the operation (successful = 0; failure &gt; 0)</returns>
        protected virtual UpdateContentDiagnostics UpdateDataShipment(CyvivexContent data, Context context, CYVIVEXSession updateSession)
        {
            UpdateContentDiagnostics result = new UpdateContentDiagnostics();
            if (EvaluateDiagnosisParameter(data, context, result))
            {
                ContentClass cyvivexContent = null;
                if (GetContentObject(data.UID.ToString(), out cyvivexContent, result))
                {
                    ScopedContentAbstract sca = null;
                    if (GetAbstractContent( context, cyvivexContent, true, out sca, result))
                    {
                        result = UpdateAbstractContent(sca, data.PropertyValues, CYVIVEXContent.CreateObjectUpdateInfo(updateSession, data));
                        if (!result.Success)
                        {
                            result.SetErrorCode(BroadcastErrorCodes.UpdateFailure, "update of content object failed");
                        }
                    }
                }
            }
            return result;
        }
        
        private UpdateContentDiagnostics UpdateAbstractContent(ScopedContentAbstract abstractContent , PropertyValue[] updatedPropertyValues, IObjectUpdateInformation updateInfo)
        {
            UpdateContentDiagnostics diag = new UpdateContentDiagnostics();

            int counter = 0;
            bool success = false;
            List<UpdatePropertyResult> propertyResults = new List<UpdatePropertyResult>();
            // iterating through PropertyValues
            foreach (PropertyValue propertyValue in updatedPropertyValues)
            {
                // error reasons
                string errorText = string.Empty;
                BroadcastErrorCodes errorCode = BroadcastErrorCodes.OK;
                bool valueSet = false;
                string infoText = string.Empty;
                if (propertyValue != null)
                {
                    // get the meta property id
                    Guid id = propertyValue.MetaPropertyID;

                    BaseProperty property;
                    // get the property
                    if (abstractContent.TryGetProperty(id, out property))
                    {
                        valueSet = UpdateProperty(abstractContent, property.Name, propertyValue);
                        if (valueSet)
                        {
                            counter++;
                        }
                    }
                    else
                    {
                        // Unknown ids that are autonomous system meta properties are ignored
                        // silently. All other unknown ids are reported as UnknownProperty and
                        // still listed as not set.
                        if (!SystemClassifications.IsAutonomousMetaPropertyID(Environment,id))
                        {

                            errorText = infoText = "The property with the Meta-ID " + propertyValue.MetaPropertyID + " could not be set to '" + propertyValue.DisplayValue + "', because the property was not found or the parsing failed.";
                            errorCode = BroadcastErrorCodes.UnknownProperty;
                            CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 0, errorText, this);
                        }
                    }
                    propertyResults.Add(new UpdatePropertyResult(id, valueSet, infoText));
                }
                else
                {
                    CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 0, "Property value is null", this);
                }
                // This runs for every value, including successful ones with code OK, so the last
                // call determines the container's code, depending on how SetErrorCode merges
                // codes.
                diag.SetErrorCode(errorCode, errorText);
            }

            // Update the the all relevant objects with new timestamp and sets the Save()

            success = abstractContent.UpdateAndSaveOriginContent(updateInfo);


            UpdateContentResult updateContent = new UpdateContentResult();
            updateContent.ID = abstractContent.UID;
            updateContent.UpdatePropertyResults = propertyResults.ToArray();

            if (abstractContent.OriginContent is ContentClass)
            {
                updateContent.OriginContent = (ContentClass)abstractContent.OriginContent;
            }

            diag.UpdateContentResult = updateContent;
            diag.UpdateCount = counter;
            diag.Success = success;

            return diag;
        }

        private bool UpdateProperty(ScopedContentAbstract abstractContent, string propertyName, PropertyValue propertyValue)
        {
            bool success = false;
            // search the current property
            BaseProperty prp;
            if (abstractContent.TryGetProperty(propertyName, out prp))
            {
                // if it is found update the value
                success = abstractContent.TrySetPropertyValue<object>(propertyName, propertyValue.GetValue(), propertyValue.ValidationTS, propertyValue.ValidationUser);

                object[] indexValues = propertyValue.GetIndexValues();

                if (indexValues != null)
                {
                    for (int index = 0; index < indexValues.Length; index++)
                    {
                        // A property counts as updated if the plain value or any indexed value was
                        // set. The "|| success" keeps an earlier success from being overwritten by
                        // a later failure.
                        success = abstractContent.TrySetPropertyValue<object>(propertyName, index, indexValues[index], propertyValue.ValidationTS, propertyValue.ValidationUser) || success;
                    }
                }
            }
            return success;
        }

        private SatelliteDevice FindDevice(string deviceName)
        {
            SatelliteDevice satelliteDevice = null;
            if (deviceName != null && deviceName.Length > 0)
            {
                CYVIVEXClassList<ContentClass> list = Environment.CYVIVEXDataFactory().GetContentObjects(SatelliteDevice.SystemMetaClass(Environment), deviceName);
                // A direct cast: a name match whose type is not SatelliteDevice throws
                // InvalidCastException.
                if (list.Count > 0) satelliteDevice = (SatelliteDevice)list[0];
            }
            return satelliteDevice;
        }

        #endregion

        #region NextContextLevel

        /// <summary>
        /// Returns children on the context level with respect to the given owner
        /// </summary>
        /// <param name="application">the application context</param>
        /// <param name="context">the context object</param>
        /// <param name="ownerID">The owner of the relevant contextlevel.</param>
        /// <param name="errorContainer">Container to carry error code and errortext</param>
        protected CYVIVEXClassList<ContentClass> NextContextLevel(ApplicationContext application, Context context, string ownerID, ErrorContainer errorContainer)
        {
            CYVIVEXClassList<ContentClass> children = null;

            List<ViewSortInformation> nextChildren = EvaluateContextLevel(application, context, ownerID, true, errorContainer);
            if (nextChildren != null)
            {
                // implicitly downcast list
                children = new CYVIVEXClassList<ContentClass>();
                foreach (ViewSortInformation ovf in nextChildren)
                {
                    // Children are taken in the sorted view order from NextContentLevelSorted.
                    children.Add((ContentClass)(object)ovf.ContentObject);
                }
            }

            return children;
        }

        private List<ViewSortInformation> EvaluateContextLevel(ApplicationContext application, Context context, string contentID, bool evaluateChildren, ErrorContainer errorContainer)
        {
            if (application != null && context != null)
            {
                ContentClass owner = null;
                if (GetContentObject(contentID, out owner, errorContainer))
                {

                    List<ViewSortInformation> children = null;

                    if (evaluateChildren)
                        children = context.NextContentLevelSorted(owner);
                    else
                    {
                        CYVIVEXClassList<ContentClass> parents = context.PreviousContentLevel(owner, null);
                        if (parents != null)
                            children = ConvertToViewSortedList(parents);
                    }

                    // An empty level sets InvalidContext but still returns the empty list. A null
                    // list means the owner was not found or there are no parents.
                    if (children != null && children.Count == 0)
                    {
                        errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidContext, string.Format("Could not find Children for Context={0} and owner={1}", context.Name, contentID));
                    }

                    return children;
                }
            }
            return null;
        }

        #endregion

        #region Compare methods

        /// <summary>
        /// Gets the Trees containing the difference from the current context root objects to all elements in versionsToCompare.
        /// </summary>
        /// <param name="context">current context</param>
        /// <param name="versionsToCompare">trees to compare with the actual context</param>
        /// <param name="actual">actual</param>
        /// <param name="depth">The depth of the tree of which the difference should be taken in to account. A depth of 0 means infinity</param>
        /// <returns></returns>
        protected List<TreeItem<CyvivexContent>> GetContentDeltaTrees(Context context, List<TreeItem<CyvivexContent>> versionsToCompare, CYVIVEXClassList<ContentClass> actual , int depth, Guid? parent, ISet<DTO.V211.TreeItemRelation> alreadyCheckedRelations, int version)
        {
            List<TreeItem<CyvivexContent>> familyTreeObject = new List<TreeItem<CyvivexContent>>();

            if (alreadyCheckedRelations == null)
            {
                alreadyCheckedRelations = new HashSet<DTO.V211.TreeItemRelation>();
            }

            if (versionsToCompare != null)
            {
                familyTreeObject.AddRange(versionsToCompare);
            }
            if (actual == null)
            {
                actual = new CYVIVEXClassList<ContentClass>();
            }

            List<TreeItem<CyvivexContent>> result = new List<TreeItem<CyvivexContent>>();
            // A depth of 0 means unlimited and stays 0 at every level, so recursion never stops on
            // depth. For example, depth 2 compares the given level and one level of children, and
            // depth 1 compares only the given level.
            var nextdepth = depth > 0 ? depth - 1 : depth;
            foreach (ContentClass child in actual)
            {
                // Relations are tracked as parent/child pairs across the whole recursion. Each
                // pair is compared only once, even if the tree reaches the same child again under
                // the same parent through a cycle or a repeat in the list.
                DTO.V211.TreeItemRelation currentRelation = new DTO.V211.TreeItemRelation(parent, child.UID);
                TreeItem<CyvivexContent> itemToCompare = familyTreeObject.Find(new UIDPredicator<TreeItem<CyvivexContent>>(child.UID).Match);
                // Matched client items are removed, so whatever is left in familyTreeObject after
                // the loop exists only on the client side and is reported as deleted.
                familyTreeObject.Remove(itemToCompare);
                if (!alreadyCheckedRelations.Contains(currentRelation))
                {
                    alreadyCheckedRelations.Add(currentRelation);
                    List<TreeItem<CyvivexContent>> nextTreeItems = null;
                    List<TreeItem<CyvivexContent>> comparedChildren = null;
                    if (itemToCompare != null)
                    {
                        comparedChildren = itemToCompare.Children;
                    }

                    if (nextdepth != 0)
                    {
                        CYVIVEXClassList<ContentClass> nextChildren = context.NextContentLevel(child, null, false);
                        nextTreeItems = GetContentDeltaTrees(context, comparedChildren, nextChildren, nextdepth, child.UID, alreadyCheckedRelations, version);
                    }

                    TreeItem<CyvivexContent> currentItem = GetDifference(context, child, itemToCompare, nextTreeItems, version);
                    if (currentItem != null)
                    {
                        result.Add(currentItem);
                    }
                }
            }

            //Evaluate the deleted objects
            foreach (TreeItem<CyvivexContent> deletedItem in familyTreeObject)
            {
                // A null actual content produces a tree item with version -1 marked as deleted.
                // GetDifference returns null only when both sides are null, so deletedObject is
                // never null here.
                TreeItem<CyvivexContent> deletedObject = GetDifference(context, null, deletedItem, null, version);
                result.Add(deletedObject);
            }

            return result;
        }

        /// <summary>
        /// Returns the difference of this level own with all of its children in depth depth.
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="actualContent">Actual content. May be null</param>
        /// <param name="comparedContent">compared tree item</param>
        /// <param name="next">List of difference of children on the next levels</param>
        /// <returns></returns>
        protected TreeItem<CyvivexContent> GetDifference(Context context, ContentClass actualContent, TreeItem<CyvivexContent> comparedContent, List<TreeItem<CyvivexContent>> next, int version)
        {
            CyvivexContent contentDS = CYVIVEXContent.ToCyvivexContent(context, actualContent, version);
            TreeItem<CyvivexContent> result = null;
            // -1 stands for "client does not know this object", so any existing object with a real
            // version is sent in full.
            int comparedVersion = -1;
            if (comparedContent != null)
            {
                comparedVersion = comparedContent.Version;
            }
            if (contentDS != null)
            {
                int actualversion = contentDS.Version;

                // A changed version sends the full content with its changed children. An unchanged
                // version with changed descendants sends only UID and version as a path node to
                // those children. If neither changed, null is returned and nothing is sent.
                if (comparedVersion != actualversion)
                {
                    result = new TreeItem<CyvivexContent>(contentDS, next);
                }
                else if (next != null && next.Count > 0)
                {
                    result = new TreeItem<CyvivexContent>(contentDS.UID, actualversion, false, next);
                }
            }
            else if (comparedContent != null)
            {
                result = new TreeItem<CyvivexContent>(comparedContent.UID, -1, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the difference between the toCompare TreeItem of CyvivexContent to the device assigned context. 
        /// If the toCompare TreeItem is not complete (not identical to the device?) then only the given part used for the check.
        /// The children of the given children used to compare in the given depth.
        /// Return a tree of the changes which is the intersection of the given items and the actually return items.
        /// If a child is not part of the current context any more, then the object will be added to the result list containing all data.
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="contextName">context name</param>
        /// <param name="ownerID">content id</param>
        /// <param name="toCompare">The tree of CyvivexContent to compare the current context with.</param>
        /// <param name="depth">the depth in which the given tree's shouls be checked.</param>
        /// <param name="authentication">The result of the login ID.</param>
        /// <param name="version">service version</param>
        /// <returns>BCContentDeltaShipments</returns>
        internal virtual BCContentDeltaShipments GetContentDeltas(string appName, string contextName, string ownerID, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication, int version)
        {
            BCContentDeltaShipments result = new BCContentDeltaShipments();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            CYVIVEXClassList<ContentClass> actual = NextContextLevel(application, context, ownerID, result);

                            if (actual != null)
                            {

                                // Guid.Parse cannot throw here, because NextContextLevel already
                                // returned a non-null list, which needs ownerID to parse in
                                // GetContentObject.
                                Guid currentOwnerGuid = Guid.Parse(ownerID);
                                int depthInt;
                                // A depth that is not a number leaves OK false without any error
                                // code.
                                if (int.TryParse(depth, out depthInt))
                                {
                                    result.Data = GetContentDeltaTrees(context, toCompare, actual, depthInt, currentOwnerGuid, null, version).ToArray(); //Collection of all differences
                                    result.OK = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }


                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(825, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }
            CyvivexServiceLogger.LogServiceCall(c_MethodGetContentDeltas, MethodBase.GetCurrentMethod(), new object[] { appName, contextName, ownerID }, result);
            return result;
        }

        internal virtual BCContentDeltaShipments GetRootContentDeltas(string appName, string contextName, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication, int version)
        {
            BCContentDeltaShipments result = new BCContentDeltaShipments();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            CYVIVEXClassList<ContentClass> rootObjectsClasses = context.RootObjects();

                            if (rootObjectsClasses != null)
                            {
                                int depthInt;
                                if (int.TryParse(depth, out depthInt))
                                {
                                    result.Data = GetContentDeltaTrees(context, toCompare, rootObjectsClasses, depthInt , null , null , version).ToArray(); //Collection of all differences
                                    result.OK = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }


                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(825, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }
            CyvivexServiceLogger.LogServiceCall(c_MethodGetRootContentDeltas, MethodBase.GetCurrentMethod(), new object[] { appName, contextName }, result);
            return result;
        }

        internal virtual BCContentDeltaShipments GetInfrastructureContentDeltas(string appName, string contextName, List<TreeItem<CyvivexContent>> toCompare, string depth, string authentication, int version)
        {
            BCContentDeltaShipments result = new BCContentDeltaShipments();

            if (InitializeIfNecessary(result))
            {
                try
                {
                    result.SetEnvironmentInformation(Environment);

                    ApplicationContext application = null;
                    Context context = null;

                    // authentication required
                    if (Environment.ValidTokenID(authentication, result))
                    {
                        if (GetApplicationAndContext(appName, contextName, out application, out context, result))
                        {
                            CYVIVEXClassList<ContentClass> infrastructureClassList = context.Infrastructure();

                            if (infrastructureClassList != null)
                            {
                                int depthInt;
                                if (int.TryParse(depth, out depthInt))
                                {
                                    result.Data = GetContentDeltaTrees(context, toCompare, infrastructureClassList, depthInt , null, null, version).ToArray(); //Collection of all differences
                                    result.OK = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // authentification error
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                    }


                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(825, this, ex);
                    result.SetErrorCode(BroadcastErrorCodes.InternalException, ex.Message);
                }
            }
            CyvivexServiceLogger.LogServiceCall(c_MethodGetInfrastructureContentDeltas, MethodBase.GetCurrentMethod(), new object[] { appName, contextName }, result);
            return result;
        }

        #endregion

        #endregion


        /// <summary>
        /// Object to lock when creating content objects.
        /// </summary>
        protected static object createNewInstanceLock = new object();

        /// <summary>
        /// Object to lock when updating objects.
        /// </summary>
        protected static object updateObjectLock = new object();
    }
}
