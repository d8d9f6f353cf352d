/*
 * Turns content updates whose data is flagged as deleted into deletions; all other updates go to
 * the base implementation. The ACM context decides how a deletion is handled. It can reject it,
 * unlink the object from every parent in the context view, or hard-delete the object. The outcome
 * is reported through UpdateContentDiagnostics, with IsDeleted set on success and a user message
 * set otherwise.
 */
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
    // ################################################################################
    // ################################################################################
    /// <summary>
    /// CYVIVEXContent_V250
    /// </summary>
    // ################################################################################
    // ################################################################################

    public class CYVIVEXContent_V250 : CYVIVEXContent_V244
    {

        /// <summary>
        /// Reports V0250 as the service level of this class.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0250;
        }

        // ##############################################################################
        #region public primitive service methods
        // ##############################################################################

        protected override UpdateContentDiagnostics UpdateDataShipment(CyvivexContent data, Context context, CYVIVEXSession updateSession)
        {
            // Null data, or data not flagged as deleted, takes the normal update path in the base
            // class.
            if (data != null && data.IsDeleted)
            {
                return DeleteContentObject(data, context, updateSession);
            }
            else
            {
                // update data mode
                return base.UpdateDataShipment(data, context, updateSession);
            }
        }


        /// <summary>
        /// Flow: validate the parameters, load the stored object by UID, ask the context for the
        /// deletion mode, then remove or delete, and record the outcome.
        /// </summary>
        private UpdateContentDiagnostics DeleteContentObject(CyvivexContent data, Context context, CYVIVEXSession updateSession)
        {
            UpdateContentDiagnostics diagnostics = new UpdateContentDiagnostics();

            // If the parameters are rejected or the object is not found, the diagnostics go back
            // without an UpdateContentResult.
            if (EvaluateDiagnosisParameter(data, context, diagnostics, false))
            {
                ContentClass oldContentObject;
                if (GetContentObject(data.UID.ToString(), out oldContentObject, diagnostics))
                {
                    // The result is filled before any deletion is attempted, so the caller gets
                    // the ID and original content even when deletion fails.
                    diagnostics.UpdateContentResult = new UpdateContentResult();
                    diagnostics.UpdateContentResult.ID = oldContentObject.UID;
                    diagnostics.UpdateContentResult.OriginContent = oldContentObject;

                    ACMDeleteConfiguration deletionState;
                    // When DeletionAllowed returns false, no deletion runs and Success is not set
                    // here.
                    if (context.DeletionAllowed(oldContentObject, out deletionState))
                    {
                        switch (deletionState)
                        {
                            // Rejection leaves Success untouched, which leads to the "not allowed"
                            // message below.
                            case ACMDeleteConfiguration.RejectDeletion:
                                break;
                            // Link deletion detaches the object from its parents in the view; hard
                            // deletion deletes the object itself.
                            case ACMDeleteConfiguration.AllowLinkDeletion:
                                diagnostics.Success = RemoveContentObject(data, oldContentObject, updateSession, context, diagnostics);
                                break;
                            case ACMDeleteConfiguration.AllowHardDeletion:
                                diagnostics.Success = DeleteContentObject(data, oldContentObject, updateSession, diagnostics);
                                break;
                        }
                    }

                    // The generic "not allowed" message is also set after a failed removal or
                    // save, following any more specific message set there.
                    if (diagnostics.Success)
                    {
                        diagnostics.UpdateContentResult.IsDeleted = true;
                    }
                    else
                    {
                        diagnostics.SetErrorCode(CYVIVEX.Service.BroadcastErrorCodes.UserMessage, "Deletion of content object is not allowed.");
                    }
                }

            }

            return diagnostics;
        }


        /// <summary>
        /// Succeeds only when DeleteAllowed and Delete both return true and the object reports
        /// itself saved afterwards.
        /// </summary>
        private bool DeleteContentObject(CyvivexContent data, CYVIVEX.Content.ContentClass contentObject, CYVIVEXSession updateSession, UpdateContentDiagnostics diagnostics)
        {
            if (contentObject.DeleteAllowed() && contentObject.Delete())
            {
                // The return value of Save is not used; IsSaved is consulted instead to decide
                // success.
                contentObject.Save(CreateObjectUpdateInfo(updateSession, data));

                if (!contentObject.IsSaved())
                {
                    diagnostics.SetErrorCode(CYVIVEX.Service.BroadcastErrorCodes.UserMessage, "Saving of deleted content failed.");
                }

                return contentObject.IsSaved();
            }
            return false;
        }


        /// <summary>
        /// Detaches contentObject from every parent in the context view, then saves those parents
        /// and the object. One failing step does not stop the rest.
        /// </summary>
        private bool RemoveContentObject(CyvivexContent data, CYVIVEX.Content.ContentClass contentObject, CYVIVEXSession updateSession, CYVIVEX.Content.ACM.Context context, UpdateContentDiagnostics diagnostics)
        {
            // Without a context view there are no parents to detach from, so the removal counts as
            // failed.
            if (context != null && context.View != null)
            {
                CYVIVEXClassList<ContentClass> parentsToSave = new CYVIVEXClassList<ContentClass>();
                bool allSuccess = true;

                // remove content in all parents
                foreach (ContentClass parent in context.View.Parents(contentObject, null))
                {
                    // A failed removal is recorded, but the loop goes on. Example: of three
                    // parents, one removal fails, so the other two are still saved and the method
                    // returns false.
                    if (context.View.RemoveElement(parent, contentObject))
                    {
                        parentsToSave.Add(parent);
                    }
                    else
                    {
                        allSuccess = false;
                        diagnostics.SetErrorCode(CYVIVEX.Service.BroadcastErrorCodes.UserMessage, "Removing of content failed.");
                    }
                }

                // One update-information object is shared by the parent saves and the object save.
                IObjectUpdateInformation objectUpdateInformation = CreateObjectUpdateInfo(updateSession, data);

                // save all affected parents, so they can remove the children
                if (!parentsToSave.SaveAllItems(objectUpdateInformation))
                {
                    diagnostics.SetErrorCode(CYVIVEX.Service.BroadcastErrorCodes.UserMessage, "Saving of parent content failed.");
                    allSuccess = false;
                }

                // save deleted object in all cases
                if (!contentObject.IsSaved() && !contentObject.Save(objectUpdateInformation))
                {
                    // The object is saved only if it is not already saved, and the message is set
                    // only if that save fails.
                    diagnostics.SetErrorCode(CYVIVEX.Service.BroadcastErrorCodes.UserMessage, "Saving of deleted content failed.");
                    allSuccess = false;
                }

                // True only when every parent removal, the parent saves and the object save
                // succeeded.
                return allSuccess;
            }
            return false;
        }


        #endregion

    }
}
