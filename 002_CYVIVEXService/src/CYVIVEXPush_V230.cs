using System;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Service
{
    /// <summary>
    /// The push service (CYVIVEXPush.svc): clients poll it for the push data meant for them (by their push
    /// parameters); push data is added with the criteria of its receivers. The data is kept in the environment's
    /// push cache (PushCacheSize entries). Every operation needs a valid token.
    /// </summary>
    public class CYVIVEXPush_V230 : CYVIVEXManagementService, IUBIKPush_V230
    {
        public CYVIVEXPush_V230()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes when needed and validates the token; the reason of a failure goes to the error container, an
        /// invalid token also answers 401.
        /// </summary>
        private bool Admit(string token, ErrorContainer errorContainer)
        {
            string initError;
            if (!ServiceEnvironment.IsRegistered(this) && !Initialize(out initError))
            {
                errorContainer.SetErrorCode(BroadcastErrorCodes.InternalCustomizingError, initError);
                return false;
            }
            if (!Environment.ValidTokenID(token, errorContainer))
            {
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The push data after the push the client knows (all when it knows none), the pushes it reports as failed
        /// again, as far as meant for its parameters.
        /// </summary>
        public PushEnvelope GetPushData(string token, string knownPushStatus, PushDataArguments arguments)
        {
            PushEnvelope result = new PushEnvelope();
            if (Admit(token, result))
            {
                Guid known;
                Guid? pushID = Guid.TryParse(knownPushStatus, out known) ? known : null;
                Guid failed;
                var failedPushes = arguments != null && arguments.FailedPushes != null
                    ? arguments.FailedPushes.Where(id => Guid.TryParse(id, out failed)).Select(Guid.Parse)
                    : Enumerable.Empty<Guid>();
                result = Environment.GetPushDataManager(Environment.PushCacheSize).GetPushData(pushID, failedPushes, arguments != null ? arguments.PushParams : null);
            }
            return result;
        }

        /// <summary>
        /// The parameters the receivers' criteria are compared with: application, context, login, satellite and
        /// current location.
        /// </summary>
        public PushParameterInformation GetActivatedPushParameters(string token)
        {
            PushParameterInformation result = new PushParameterInformation();
            if (Admit(token, result))
            {
                result.Data = new PushParameter[]
                {
                    new TypedPushParameter<string>(PushParameterID.Application),
                    new TypedPushParameter<string>(PushParameterID.Context),
                    new TypedPushParameter<string>(PushParameterID.Login),
                    new TypedPushParameter<string>(PushParameterID.Satellite),
                    new TypedPushParameter<GeoData>(PushParameterID.CurrentLocation)
                };
            }
            return result;
        }

        public bool AddPushData(string token, PushUpdateDefinition data)
        {
            if (data != null && data.Data != null && Admit(token, new BroadcastEnvelope()))
            {
                Environment.GetPushDataManager(Environment.PushCacheSize).AddPushData(data.Data, data.criteria);
                return true;
            }
            return false;
        }

        public void Reset(string token)
        {
            if (Admit(token, new BroadcastEnvelope()))
            {
                Environment.GetPushDataManager(Environment.PushCacheSize).ClearCache();
            }
        }

        public string DebugInfo(string token)
        {
            BroadcastEnvelope errorContainer = new BroadcastEnvelope();
            if (Admit(token, errorContainer))
            {
                return string.Format("Push cache: {0} items (size {1}).", Environment.GetPushDataManager(Environment.PushCacheSize).ItemCount, Environment.PushCacheSize);
            }
            return errorContainer.ErrorText;
        }
    }
}
