/*
 * Adds view-cache diagnostics and a hierarchy test call to the service. GetViewStateInformation
 * reports the cache state of a context. TriggerViewStateRefresh schedules a cache update and
 * stamps the time into a static field, which later status texts append. That field is shared by
 * every instance in the process. TestViewState builds hierarchy delta arguments for one owner UID
 * and delegates to GetHierarchyDeltasV212. Each call validates the token and resolves application
 * and context first, and returns null or false when either step fails.
 */
using System;

using System.ServiceModel.Web;
using System.ServiceModel;

// DTO (Data Transfer Shipments)
using BroadcastEnvelope = CYVIVEX.Service.BroadcastEnvelope;
using ErrorContainer = CYVIVEX.Service.ErrorContainer;
using BroadcastErrorCodes = CYVIVEX.Service.BroadcastErrorCodes;

using BCHierarchyDeltaShipments = CYVIVEX.Service.DTO.V211.BCHierarchyDeltaShipments;


using OSTypes = CYVIVEX.Service.DTO.V220.OSTypes;

using HierarchyDeltaArguments = CYVIVEX.Service.DTO.V211.HierarchyDeltaArguments;
using HierarchyStartingPoint = CYVIVEX.Service.DTO.V211.HierarchyStartingPoint;
using HierarchyStartingPointBase = CYVIVEX.Service.DTO.V211.HierarchyStartingPointBase;



using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Document;
using CYVIVEX.Kernel.Logging;

using com.evrerel.Utilities;

using CYVIVEX.Display;
using System.Xml.XPath;



namespace CYVIVEX.Service
{
    public class CYVIVEXContent_V240 : CYVIVEXContent_V213, IUBIKContent_V240
    {


        /// <summary>
        /// Reports V0240 as the service level of this class.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0240;
        }

        #region ViewState Methods

        /// <summary>
        /// Returns a one-line human-readable status text. It returns null when the environment is
        /// missing, the token is invalid, the context is unknown, or building the text throws.
        /// </summary>
        public string GetViewStateInformation(string appName, string contextName, string authentication)
        {
            // Used only for token validation; the errors it collects are not returned.
            ErrorContainer errorContainer = new BCDataShipment();

            if (Environment != null)
            {
                if (Environment.ValidTokenID(authentication, errorContainer))
                {
                    ApplicationContext applicationContext = null;
                    Context context = null;

                    if (GetApplicationAndContext(appName, contextName, out applicationContext, out context))
                    {
                        try
                        {
                            string result;
                            // A null cache for the context is reported as OFFLINE rather than
                            // treated as an error.
                            CYVIVEX.Kernel.ViewCacheState viewState = Environment.ViewProvider.GetViewCache(context);
                            if (viewState != null)
                            {
                                // Counts come from the cache object. The three timestamps use a
                                // four-digit-year, 24-hour format so the text sorts and reads the
                                // same on every host.
                                result = string.Format("Cache State ONLINE for {0}, {1}. {2} objects cached. {3} relations cached. Online Since: {4}. Scheduled: {5}. Evaluation started: {6}.", appName, contextName, viewState.GetObjectCount(), viewState.GetRelationCount(), viewState.OnlineSince.ToString("yyyy.MM.dd HH:mm:ss"), viewState.EvaluationScheduled.ToString("yyyy.MM.dd HH:mm:ss"), viewState.EvaluationStarted.ToString("yyyy.MM.dd HH:mm:ss"));
                            }
                            else
                            {
                                result = string.Format("Cache State <<OFFLINE>> for {0}, {1}.", appName, contextName);
                            }
                            // The trigger time is appended whichever context is queried, because
                            // the field is static and not tied to a context.
                            if (m_lastViewCacheTrigger.HasValue)
                            {
                                result += string.Format(" Last cache update triggered at {0}", m_lastViewCacheTrigger.Value.ToString("yyyy.MM.dd HH:mm:ss"));
                            }
                            return result;
                        }
                        catch (Exception) { }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the view provider accepts scheduling the update for the resolved
        /// context.
        /// </summary>
        public bool TriggerViewStateRefresh(string appName, string contextName, string authentication)
        {
            ErrorContainer errorContainer = new BCDataShipment();

            if (Environment != null)
            {
                if (Environment.ValidTokenID(authentication, errorContainer))
                {
                    ApplicationContext applicationContext = null;
                    Context context = null;

                    if (GetApplicationAndContext(appName, contextName, out applicationContext, out context))
                    {
                        if (Environment.ViewProvider.ScheduleViewCacheUpdate(context))
                        {
                            // Local server time; it is recorded only after a successful schedule,
                            // so refused triggers leave the last value unchanged.
                            m_lastViewCacheTrigger = DateTime.Now;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null until the first successful trigger in this process; static so status calls served
        /// by other instances can see it.
        /// </summary>
        protected static DateTime? m_lastViewCacheTrigger = null;


        public BCHierarchyDeltaShipments TestViewState(string appName, string contextName, string ownerUID, string authentication)
        {
            ErrorContainer errorContainer = new BCDataShipment();

            if (Environment != null)
            {
                if (Environment.ValidTokenID(authentication, errorContainer))
                {
                    ApplicationContext applicationContext = null;
                    Context context = null;

                    if (GetApplicationAndContext(appName, contextName, out applicationContext, out context))
                    {
                        DTO.V211.HierarchyDeltaArguments args = new DTO.V211.HierarchyDeltaArguments();
                        // Depth values passed unchanged to GetHierarchyDeltasV212 together with
                        // the starting point set below.
                        args.ChildrenDepth = -1;
                        args.ParentDepth = 0;

                        Guid ownerGuid = Guid.Empty;
                        // An ownerUID that does not parse as a GUID ends the call with null,
                        // without calling the hierarchy method.
                        if (Guid.TryParse(ownerUID, out ownerGuid))
                        {
                            args.StartingPoint = new DTO.V211.HierarchyStartingPoint(ownerGuid);

                            // The literal "240" is passed as the version argument of the V212
                            // hierarchy call.
                            return GetHierarchyDeltasV212(appName, contextName, args, authentication, "240");
                        }
                    }
                }
            }

            return null;
        }



        #endregion
    }
}
