using System;
using System.Collections.Generic;
using System.Linq;

using System.ServiceModel.Web;
using System.ServiceModel;
using System.Net;

// DTO (Data Transfer Shipments)
using BroadcastEnvelope = CYVIVEX.Service.BroadcastEnvelope;
using ErrorContainer = CYVIVEX.Service.ErrorContainer;
using BroadcastErrorCodes = CYVIVEX.Service.BroadcastErrorCodes;

using OSTypes = CYVIVEX.Service.DTO.V220.OSTypes;

using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content;
using CYVIVEX.Data;


namespace CYVIVEX.Service
{
    // ################################################################################
    // ################################################################################
    /// <summary>
    /// CYVIVEXContent_V244
    /// </summary>
    // ################################################################################
    // ################################################################################

    public class CYVIVEXContent_V244 : CYVIVEXContent_V243, IUBIKContent_V244
    {

        /// <summary>
        /// These plugin instances are shared by every service instance. Creating, using and
        /// resetting them is guarded by liveValueCacheLock.
        /// </summary>
        private static List<CYVIVEX.Injection.IUBIKLiveValueServer> mLiveValueServers = null;
        /// <summary>
        /// This caches meta-property lookups by ID for the life of the servers. It is replaced with
        /// an empty dictionary when the servers are reset.
        /// </summary>
        private static Dictionary<Guid, CYVIVEX.Interface.LiveValues.LiveValueMetaProperty> mMetaPropertyCache = new Dictionary<Guid, CYVIVEX.Interface.LiveValues.LiveValueMetaProperty>();
        /// <summary>
        /// cacheLock guards only the meta-property cache, and liveValueCacheLock guards the server
        /// list. TryEvaluatePropertyValue takes them one after the other, never nested.
        /// </summary>
        private static object cacheLock = new object();
        private static object liveValueCacheLock = new object();

        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0244;
        }

        #region LiveValue Methods

        /// <summary>
        /// This returns true only on the call that actually creates and starts the live value
        /// servers, and only if every one reports Running. Later calls return false because the
        /// status list stays null.
        /// </summary>
        protected override bool InitializeService()
        {
            List<CYVIVEX.Interface.LiveValues.ILiveValueServerStatus> liveValueServerStatus = null;

            lock (liveValueCacheLock)
            {
                // create instances of registered LiveValueServers
                if (mLiveValueServers == null)
                {
                    mLiveValueServers = new List<CYVIVEX.Injection.IUBIKLiveValueServer>();

                    liveValueServerStatus = new List<CYVIVEX.Interface.LiveValues.ILiveValueServerStatus>();

                    // get all registered LiveValueServers
                    List<CYVIVEX.Injection.IUBIKLiveValueServer> allLiveValueServers = this.Environment.GetInjectionManager().Plugins<CYVIVEX.Injection.IUBIKLiveValueServer>(CYVIVEX.Injection.TargetApplication.Services);
                    if (allLiveValueServers != null)
                    {
                        foreach (CYVIVEX.Injection.IUBIKLiveValueServer liveValueServer in allLiveValueServers)
                        {
                            // Each plugin is initialised with the environment and started before
                            // it is added, so the list only ever holds started servers. An
                            // exception here leaves the list partly filled but not null, so
                            // creation is not retried.
                            liveValueServer.InitLiveValueServer(this.Environment);
                            liveValueServer.Startup();
                            mLiveValueServers.Add(liveValueServer);

                            liveValueServerStatus.Add(liveValueServer.GetStatus());
                        }
                    }
                }
            }


            // just to be sure that all live values servers are running,
            // let them return the status and check first
            // after all checks are satisfied, the init is done

            if (liveValueServerStatus != null)
            {
                // The status is checked outside the lock, from the snapshot taken right after
                // startup.
                foreach (CYVIVEX.Interface.LiveValues.ILiveValueServerStatus status in liveValueServerStatus)
                {
                    if (!status.Running)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        protected override void DeInitializeService()
        {
            base.DeInitializeService();
            // The base is torn down first and the live value servers after it.
            ResetLiveValueServers();
        }

        internal virtual void ResetLiveValueServers()
        {
            lock (liveValueCacheLock)
            {
                if (mLiveValueServers != null)
                {
                    // Shutdown all registered LiveValueServers    
                    foreach (CYVIVEX.Injection.IUBIKLiveValueServer liveValueServer in mLiveValueServers)
                    {
                        liveValueServer.Shutdown();
                    }

                    // clear references
                    mLiveValueServers.Clear();
                    // Setting the list to null lets a later InitializeService create and start a
                    // new set of servers.
                    mLiveValueServers = null;

                    // The meta-property cache is cleared only when servers existed, so it stays in
                    // step with the server lifetime.
                    mMetaPropertyCache = new Dictionary<Guid, CYVIVEX.Interface.LiveValues.LiveValueMetaProperty>();
                }
            }
        }



        /// <summary>
        /// try to find the meta property definitions for an ID 
        /// no need to save the meta-property to disk.
        /// </summary>
        /// <param name="id">the ID of the meta-property</param>
        /// <param name="metaProperty">expected output</param>
        /// <returns>true if the meta property could be derived from the given id</returns>
        private bool TryGetLiveValueMetaProperty(Guid id, out CYVIVEX.Interface.LiveValues.LiveValueMetaProperty metaProperty)
        {
            // This is a read-through cache. Only IDs that resolve to a LiveValueMetaProperty are
            // stored, so unknown IDs query the data factory again every time.
            metaProperty = null;

            lock (cacheLock)
            {
                if (!mMetaPropertyCache.TryGetValue(id, out metaProperty))
                {
                    Kernel.BaseClass baseObject = this.Environment.CYVIVEXDataFactory().GetBaseObject(CYVIVEX.Interface.LiveValues.LiveValueMetaProperty.SystemMetaClass(this.Environment), id);
                    if (baseObject != null && baseObject is CYVIVEX.Interface.LiveValues.LiveValueMetaProperty)
                    {
                        metaProperty = baseObject as CYVIVEX.Interface.LiveValues.LiveValueMetaProperty;
                        mMetaPropertyCache.Add(id, metaProperty);
                    }
                }
            }

            return (metaProperty != null);
        }


        /// <summary>
        /// try to evaluate the live value for a unique combination of meta-property and content identifier
        /// </summary>
        /// <param name="key">combination of meta-properties and content identifier</param>
        /// <param name="propertyValue">output that contains all declared informations</param>
        /// <returns></returns>
        private bool TryEvaluatePropertyValue(DTO.V244.PropertyKey key, DTO.V244.BCLiveValues errorContainer, out PropertyValue propertyValue)
        {
            // A live value meta-property is resolved through the plugin servers. Any other ID is
            // matched against the object's own meta-properties and returned as a plain value. The
            // method returns false if neither yields a value.
            propertyValue = null;

            if (key != null)
            {
                ContentClass contentObject = null;
                if (GetContentObject(key.ContentID.ToString(), out contentObject, errorContainer))
                {
                    // need to determine the property's name that holds the live value informations
                    CYVIVEX.Interface.LiveValues.LiveValueMetaProperty meta;
                    if (TryGetLiveValueMetaProperty(key.MetaPropertyID, out meta))
                    {
                        // provide property that belongs to a live value tag into the content
                        BaseClass liveValueProperty = contentObject.GetLinkedObject(meta.Name);
                        // The live value servers are keyed by the UID of the linked property
                        // object, not by the content object or the meta-property.
                        if (liveValueProperty != null)
                        {
                            // the fastest and best support is to search all registered 
                            // live value servers for the metadata
                            lock (liveValueCacheLock)
                            {
                                if (mLiveValueServers != null)
                                {
                                    CYVIVEX.Interface.LiveValues.ILiveValueInformation liveValue;
                                    foreach (CYVIVEX.Injection.IUBIKLiveValueServer liveValueServer in mLiveValueServers)
                                    {
                                        // The first server that knows the UID and yields a
                                        // property value wins, so the order of servers decides the
                                        // answer when several of them match.
                                        if (liveValueServer.TryGetLiveValue(liveValueProperty.UID, out liveValue))
                                        {
                                            propertyValue = CreatePropertyValue(contentObject, liveValue, meta);
                                            if (propertyValue != null)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    { // it is a standard property that directly get the property value from meta-properties

                        if (contentObject.MetaClass != null && contentObject.MetaClass.AllMetaProperties != null)
                        {
                            foreach (Kernel.MetaProperty metaProperty in contentObject.MetaClass.AllMetaProperties)
                            {
                                if (metaProperty.UID.Equals(key.MetaPropertyID))
                                {
                                    object propVal = null;
                                    if (contentObject.TryGetValue<object>(metaProperty.Name, out propVal))
                                    {
                                        // A stored property is wrapped as a live value with Good
                                        // quality and Age 0, so clients can treat both paths the
                                        // same way.
                                        CYVIVEX.Interface.LiveValues.ILiveValueInformation liveValue = new LiveValue()
                                        {
                                            Quality = CYVIVEX.Interface.LiveValues.QualityTypes.Good,
                                            QualityDescription = "Property Value",
                                            Age = 0,
                                            ReadTimeStamp = DateTime.Now,
                                            Value = propVal
                                        };

                                        propertyValue = CreatePropertyValue(contentObject, liveValue, metaProperty);
                                        if (propertyValue != null)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// stores the incoming value into the incoming property
        /// </summary>
        /// <param name="propertyValue">holds the value informations which property to feed with the incoming value</param>
        /// <param name="value">the value to feed into the property</param>
        private void InternalSetPropertyValue(PropertyValue propertyValue, object value)
        {
            if (propertyValue != null)
            {
                bool innerSuccess = false;

                // Doubles pass straight through, and other values are tried as a conversion to
                // double before the generic setter is used.
                if ((propertyValue is TypePropertyValue<double?>) && value != null)
                {
                    if (value is Double)
                    {
                        propertyValue.SetValue((Double)value);
                        innerSuccess = true;
                    }
                    else
                    {
                        double tmp;
                        if (CYVIVEX.Kernel.PropertyValueUtility.TryConvert<double>(value, PropertyTypes.Double, out tmp))
                        {
                            propertyValue.SetValue(tmp);
                            innerSuccess = true;
                        }
                    }
                }

                // Only UInt16 is widened to int for nullable-int properties. Any other type falls
                // through to the generic SetValue.
                if (propertyValue is TypePropertyValue<int?> && value != null)
                {
                    if (value is UInt16)
                    {
                        propertyValue.SetValue((int)(UInt16)value);
                        innerSuccess = true;
                    }
                }

                // Null values and failed conversions always reach the generic setter. What the
                // setter does with them is up to the property value type.
                if (!innerSuccess)
                {
                    propertyValue.SetValue(value);
                }
            }
        }


        /// <summary>
        /// creates an outgoing property value instance based on the incoming parameters
        /// </summary>
        /// <param name="content">the content that holds the live value information</param>
        /// <param name="liveValue">the live value to propagate</param>
        /// <param name="metaProperty">the corresponding property class of the value</param>
        /// <returns>outgoing property value, ready to serialize over WCF</returns>
        private PropertyValue CreatePropertyValue(ContentClass content, CYVIVEX.Interface.LiveValues.ILiveValueInformation liveValue, Kernel.IMetaProperty metaProperty)
        {
            if (liveValue != null && metaProperty != null && content != null)
            {
                // The property wrapper is always built for the WINDOWS OS type, whatever the
                // client platform is.
                PropertyValue propertyValue = CYVIVEXContentSerializer.CreatePropertyValue(null, metaProperty, OSTypes.WINDOWS);
                if (propertyValue != null)
                {
                    // serialize live value into the property wrapper
                    InternalSetPropertyValue(propertyValue, liveValue.Value);

                    if (liveValue.Value != null)
                    {
                        // DisplayValue uses the value's default ToString, so it follows the
                        // server's current culture for numbers and dates.
                        propertyValue.DisplayValue = liveValue.Value.ToString();
                    }

                    // add new live value specific quality informations to the outgoing property
                    propertyValue.QualityInformation = new DTO.V244.QualityInformation
                    {
                        Quality = (int)liveValue.Quality,
                        ReadTimeStamp = liveValue.ReadTimeStamp,
                        Age = ConvertToAgeState(liveValue.Age),
                        QualityDescription = liveValue.QualityDescription
                    };

                    // add missing content information to the outgoing property
                    propertyValue.ContentID = content.UID;

                    return propertyValue;
                }
            }
            return null;
        }

        /// <summary>
        /// convert incoming age counter to outgoing age state
        /// </summary>
        /// <param name="tries">incoming age in counter</param>
        /// <returns>outgoing age state</returns>
        private int? ConvertToAgeState(int? tries)
        {
            // The retry count is mapped to an age bucket: 0 to 2 gives 0, 3 to 5 gives 5, 6 and
            // above give 10. Null or negative gives null; for example 4 gives 5.
            if (tries.HasValue && tries.Value >= 0)
            {
                if (tries.Value <= 2)
                {
                    return 0;
                }
                else if (tries.Value <= 5)
                {
                    return 5;
                }
                return 10;
            }
            return null;
        }


        /// <summary>
        /// returns all the requested live values based on the incoming PropertyKey collection.
        /// </summary>
        /// <param name="appName"> the application name, usually "CYVIVEX_Cloud_Client"</param>
        /// <param name="contextName">the name of the context</param>
        /// <param name="args">the collection of unique identified live values</param>
        /// <param name="authentication">authentication for the current user that calls this method</param>
        /// <returns>all answers that the live value servers can be deliver</returns>
        public DTO.V244.BCLiveValues GetLiveValues(string appName, string contextName, DTO.V244.PropertyKey[] args, string authentication, string version)
        {
            DTO.V244.BCLiveValues response = new DTO.V244.BCLiveValues();
            List<PropertyValue> liveValues = new List<PropertyValue>();

            try
            {
                response.SetEnvironmentInformation(Environment);

                // get the context information of the current context
                CYVIVEX.Content.ACM.ApplicationContext applicationContext = null;
                CYVIVEX.Content.ACM.Context context = null;

                // The application and context are resolved before the token is checked, so an
                // unknown application is reported without an Unauthorized status.
                if (GetApplicationAndContext(appName, contextName, out applicationContext, out context, response))
                {
                    if (Environment.ValidTokenID(authentication, response))
                    {
                        // Empty or null args leave OK false and return zero values.
                        if (args != null && args.Length > 0)
                        {
                            response.OK = true;
                            foreach (DTO.V244.PropertyKey keyRef in args)
                            {
                                PropertyValue propertyValue;
                                if (TryEvaluatePropertyValue(keyRef, response, out propertyValue))
                                {
                                    liveValues.Add(propertyValue);
                                }
                                else
                                {
                                    // One failed key marks the whole response not OK, but the
                                    // values that did resolve are still returned. The values array
                                    // can therefore be shorter than args and is not aligned with
                                    // it by index.
                                    response.OK = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.Unauthorized;
                    }
                }

                // propagate all results from the inner list to outgoing array
                response.Values = liveValues.ToArray();
                // Records always equals the number of values returned, not the number requested.
                response.Records = response.Values.Length;
            }
            catch (Exception ex)
            {
                // Any exception becomes an InternalError response instead of a fault, and the
                // values gathered up to that point are lost.
                CYVIVEX.Kernel.CYVIVEXKernel.LogException(820, this, ex);
                response.SetErrorCode(BroadcastErrorCodes.InternalError, ex.Message);
            }

            return response;
        }


        #region Diagnosis

        /// <summary>
        /// converts the ILiveValueServerStatus to human readable string value.
        /// </summary>
        /// <param name="status">the status container</param>
        /// <returns></returns>
        private static string LiveValueServerStatusToString(CYVIVEX.Interface.LiveValues.ILiveValueServerStatus status)
        {
            if (status != null)
            {
                string errors = "no error";
                if (status.Errors != null && status.Errors.Length > 0)
                {
                    // The errors are joined with ", "; for example errors a and b give "a, b".
                    errors = status.Errors[0];
                    for (int i = 1; i < status.Errors.Length; i++)
                    {
                        errors += string.Format(", {0}", status.Errors[i]);
                    }
                }

                return string.Format("status => Running:{0}, Connections:{1}, DataPoints:{2}, Errors:{3}", status.Running,
                    status.Connections, status.DataPoints, errors);
            }

            return "no status information available.";
        }


        /// <summary>
        /// returns a diagnosis information about the particular status of the LiveValueServers that are registered in the system
        /// </summary>
        /// <param name="authentication"></param>
        /// <returns></returns>
        public string GetLiveValueServerStatus(string authentication)
        {
            try
            {
                ErrorContainer errorContainer = new BroadcastEnvelope();
                if (Environment.ValidTokenID(authentication, errorContainer))
                {
                    // The server list is read here without liveValueCacheLock, so a reset running
                    // at the same time can clear it during the loop.
                    if (mLiveValueServers != null && mLiveValueServers.Count > 0)
                    {
                        string statusMessage = "";
                        foreach (CYVIVEX.Injection.IUBIKLiveValueServer liveValueServer in mLiveValueServers)
                        {
							string statusMessageItem = String.Format("LiveValueServer '{0}'", liveValueServer.ToString());
							// A failing status call is reported inside that server's text so the
							// other servers are still listed.
							try
							{
								statusMessageItem += String.Format(": {0}", LiveValueServerStatusToString(liveValueServer.GetStatus()));
							}
							catch (Exception ex)
							{
								statusMessageItem += String.Format(": Status evaluation caused an error: {0}", ex.Message);
							}								

                            if (string.IsNullOrEmpty(statusMessage))
                            {
                                statusMessage = statusMessageItem + ".";
                            }
                            else
                            {
                                statusMessage += String.Format(" {0}.", statusMessageItem);
                            }
                        }

                        return statusMessage;
                    }
                    else
                    {
                        return "No registered Live Value Server.";
                    }
                }

                // When the token is invalid, the error text from validation is returned as the
                // whole message.
                return errorContainer.ErrorText;
            }
            catch (Exception ex)
            {
                return String.Format("Error on evaluation of live value server: {0}", ex.Message);
            }

        }

        #endregion

        #endregion
    }
}
