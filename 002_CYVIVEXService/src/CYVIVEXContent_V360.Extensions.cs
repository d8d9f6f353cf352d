/*
 * Caches external authorization tokens in the session whenever content of a meta class with the
 * external entity classification passes through a delta query, a create, an update or a file
 * upload. Each override stores the token first and then calls the base implementation, so base
 * processing can find the token under the key made from the operation and the meta class. Tokens
 * are stored with the CYVIVEXSession.EXTERNAL_AUTH_TOKEN_VALIDITY lifetime. For uploads the token
 * comes from the request header "externalAuthToken" instead of from a content property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using System.ServiceModel.Description;
using System.Reflection;
using CYVIVEX.Content.ACM;
using System.ServiceModel.Web;
using CYVIVEX.Kernel.Classification.SSO;
using CYVIVEX.Service.Tool;
using CYVIVEX.Service.DTO.V360;
using CYVIVEX.DataExchange;
using System.IO;

namespace CYVIVEX.Service
{
    /// <summary>
    /// contains caching of external authentication tokens
    /// </summary>
    public class CYVIVEXContent_V360 : CYVIVEXContent_V264
    {
        /// <summary>
        /// Returns without caching when the content has no property values, its meta class is
        /// unknown or has no classifications, or it lacks the external entity classification. A
        /// missing, non-string or whitespace-only token property is logged at debug level and
        /// nothing is cached.
        /// </summary>
        protected virtual void TryCacheExternalAuthToken(CYVIVEXSession session, IOOperation ioOp, CyvivexContent uc)
        {
            if (uc == null || uc.PropertyValues == null || uc.PropertyValues.Length == 0)
                return;

            MetaClass mc = Environment.CYVIVEXDataFactory().MetaClass(uc.MetaClassID);
            if (mc == null || mc.ClassificationInterfaces == null)
                return;

            if (!mc.ClassificationInterfaces.Exists(classification => classification.UID == ExternalEntityClassification.UID))
                return;

            string externalAuthToken = uc.PropertyValues.FirstOrDefault(p => p.MetaPropertyID == ExternalEntityClassification.EXTERNAL_AUTHORIZATION_TOKEN_PROPERTY_UID)?.GetValue() as string;
            if (string.IsNullOrWhiteSpace(externalAuthToken))
            {
                CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(),
                                  -1,
                                  "No external auth token for content " + uc.UID.ToString(), this);
                return;
            }

            CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(),
                                  -1,
                                  "Caching an external auth token in session " + session.ID + " for ioOperation " + ioOp.ToString() + " and meta class " + uc.MetaClassID.ToString(),
                                  this);
            // The key pairs the operation with the meta class, so tokens for CreateContent and
            // UpdateContent of the same class are kept apart.
            SSOCacheKey key = new SSOCacheKey(ioOp, uc.MetaClassID);
            session.Tags.SetTag(key, externalAuthToken, CYVIVEXSession.EXTERNAL_AUTH_TOKEN_VALIDITY);
        }

        protected override void DetermineChanges(DTO.V211.HierarchyDeltaArguments args, out List<CyvivexContent> changedContents, out List<DTO.V211.TreeItemRelationBase> changedRelations, out List<CyvivexContent> serverContents, Context ctx, int version, CYVIVEXSession session)
        {
            IOOperation ioOperation = IOOperation.DeltaQuery;
            // Every known content the client sends is examined before the base computes the
            // changes.
            if (args != null && args.KnownContents != null)
            {
                foreach (var uc in args.KnownContents)
                    TryCacheExternalAuthToken(session, ioOperation, uc);
            }
            base.DetermineChanges(args, out changedContents, out changedRelations, out serverContents, ctx, version, session);
        }

        protected override ContentClass InternalCreateContent(string ownerID, CyvivexContent dataShipment, ErrorContainer result, ref UpdateContentDiagnostics diagnostics, ref CreateContentResult createContentResult, Context context, CYVIVEXSession currentSession)
        {
            IOOperation io = IOOperation.CreateContent;
            // The token is cached before the base create runs, so creation can already use it.
            TryCacheExternalAuthToken(currentSession, io, dataShipment);
            return base.InternalCreateContent(ownerID, dataShipment, result, ref diagnostics, ref createContentResult, context, currentSession);
        }

        protected override UpdateContentDiagnostics UpdateDataShipment(CyvivexContent data, Context context, CYVIVEXSession updateSession)
        {
            IOOperation io = IOOperation.UpdateContent;
            // Cached before the base update so that the update can use the token.
            TryCacheExternalAuthToken(updateSession, io, data);
            return base.UpdateDataShipment(data, context, updateSession);
        }

        protected override ContentClass ProcessUploadFile(DocumentContentAbstract abstractContent, Stream stream, BroadcastEnvelope result, string fileTypeValue, CYVIVEXSession currentSession)
        {
            // Needs a current WCF web operation context. When the header is present,
            // abstractContent.MetaClassID must have a value, because .Value is read.
            string externalAuthToken = WebOperationContext.Current.IncomingRequest.Headers["externalAuthToken"];
            if (!string.IsNullOrWhiteSpace(externalAuthToken))
            {
                SSOCacheKey key = new SSOCacheKey(IOOperation.UploadFile, abstractContent.MetaClassID.Value);
                currentSession.Tags.SetTag(key, externalAuthToken, CYVIVEXSession.EXTERNAL_AUTH_TOKEN_VALIDITY);
            }
            return base.ProcessUploadFile(abstractContent, stream, result, fileTypeValue, currentSession);
        }
    }
}
