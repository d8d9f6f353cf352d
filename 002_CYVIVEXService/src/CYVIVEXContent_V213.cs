/*
 * Builds a ZIP of a client's custom display images: an icon plus landscape and portrait background
 * images. After the token is validated and the application and context are resolved, the images
 * are looked up first through the Display relation data for the context. Anything still missing is
 * then looked up in the application context's own display data. Each image found becomes a
 * fixed-name entry in an archive written over a memory stream. When no image is found, or the
 * token or context lookup fails, an empty stream is returned; an invalid token also sets HTTP
 * status Unauthorized.
 */
using System;
using System.Linq;
using System.IO;

using System.ServiceModel.Web;
using System.ServiceModel;
using System.Net;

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

using com.evrerel.Utilities;

using System.Data;
using CYVIVEX.Display;
using System.Xml.XPath;



namespace CYVIVEX.Service
{
    // ################################################################################
    // ################################################################################
    /// <summary>
    /// CYVIVEXContent_V213
    /// </summary>
    // ################################################################################
    // ################################################################################

    public class CYVIVEXContent_V213 : CYVIVEXContent_V212, IUBIKContent_V213
    {

        /// <summary>
        /// Reports V0213 as the service level this class implements; each derived version class
        /// overrides it with its own value.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0213;
        }

        // ##############################################################################
        #region Download Custom Images
        // ##############################################################################

        public virtual Stream DownloadCustomImages(string appName, string contextName,
            string authentication, string deviceID)
        {
            // The container only collects errors from token validation; nothing in it reaches the
            // caller.
            ErrorContainer errorContainer = new BCDataShipment();

            // read content
            MemoryStream outputStream = new MemoryStream();

            // new code with landscape/portrait images
            byte[] backgroundImage = null;
            // The three buffers stay null until an image is found, and null is what later decides
            // whether an image gets a ZIP entry.
            byte[] backgroundImagePortrait = null;
            byte[] iconImage = null;

            // Without an environment no lookup runs, and execution falls through to the ZIP step
            // with no images, yielding an empty stream.
            if (Environment != null)
            {
                if (Environment.ValidTokenID(authentication, errorContainer))
                {

                    // Filled by GetApplicationAndContext; on failure no images are read and the
                    // result is an empty stream.
                    ApplicationContext applicationContext = null;
                    Context providedContext = null;

                    // Reused by both lookup passes below; the second pass replaces it with the
                    // manager linked to the application's display data.
                    CYVIVEX.Document.SystemImageManager imgManager = null;

                    if (GetApplicationAndContext(appName, contextName,
                        out applicationContext, out providedContext))
                    {

                        // First pass: the application's relation data for the Display system
                        // object within the provided context.
                        Relationship relation = Environment.GetSystemRelation(SystemObjects.Display);

                        if (relation != null)
                        {
                            // Applikation auf Display abfragen
                            RelationData reldata = applicationContext.GetRelationDataObject(relation, providedContext);

                            //Gibt es die Dataobjects auch?
                            if (reldata != null)
                            {

                                // Display settings linked to the relation data; they hold the icon
                                // and link to the image manager.
                                DisplayData dataObj = reldata.GetLinkedObject(SystemStrings.DisplayData) as DisplayData;

                                if (dataObj != null)
                                {

                                    // *** Icon Image
                                    if (dataObj.IconImageByteArray() != null)
                                    {
                                        // The icon is taken as the byte array returned by
                                        // IconImageByteArray.
                                        iconImage = dataObj.IconImageByteArray();
                                    }

                                    // The image manager supplies the file paths for the background
                                    // images, which are read through the environment's file
                                    // system.
                                    imgManager = reldata.GetLinkedObject(SystemStrings.SystemImageManager) as CYVIVEX.Document.SystemImageManager;

                                    if (imgManager != null)
                                    {
                                        // An exception from either read is swallowed. If the
                                        // landscape read throws, the portrait read in this block
                                        // is skipped, and both are left to the fallback pass.
                                        try
                                        {
                                            if (backgroundImage == null)
                                            {
                                                //landscape
                                                backgroundImage = Environment.FileSystem.ReadAllBytes(imgManager.GetBackGroundImagePath(SystemImageOrientations.Landscape));
                                            }
                                            if (backgroundImagePortrait == null)
                                            {
                                                //portrait
                                                backgroundImagePortrait = Environment.FileSystem.ReadAllBytes(imgManager.GetBackGroundImagePath(SystemImageOrientations.Portrait));
                                            }
                                        }
                                        catch { }
                                    }

                                }
                            }
                        }

                        // Fallback pass runs when any of the three images is still missing.
                        // Example: the icon and landscape came from the relation data but the
                        // portrait read failed, so here only the portrait is read. The icon,
                        // however, is replaced whenever the application's display data has one.
                        if (!(backgroundImage != null && backgroundImagePortrait != null) || iconImage == null)
                        {
                            // Second source: display data linked directly to the application
                            // context rather than to the context-specific relation.
                            DisplayData dataObj = applicationContext.GetLinkedObject(SystemStrings.DisplayData) as DisplayData;

                            if (dataObj != null)
                            {

                                // *** Icon Image
                                if (dataObj.IconImageByteArray() != null)
                                {
                                    iconImage = dataObj.IconImageByteArray();
                                }

                                // The manager is taken from the display data object here, whereas
                                // the first pass took it from the relation data.
                                imgManager = dataObj.GetLinkedObject(SystemStrings.SystemImageManager) as CYVIVEX.Document.SystemImageManager;

                                if (imgManager != null)
                                {
                                    // Only backgrounds still null are read, so images found in the
                                    // first pass are kept; a read exception is swallowed as above.
                                    try
                                    {
                                        if (backgroundImage == null)
                                        {
                                            //landscape
                                            backgroundImage = Environment.FileSystem.ReadAllBytes(imgManager.GetBackGroundImagePath(SystemImageOrientations.Landscape));
                                        }
                                        if (backgroundImagePortrait == null)
                                        {
                                            //portrait
                                            backgroundImagePortrait = Environment.FileSystem.ReadAllBytes(imgManager.GetBackGroundImagePath(SystemImageOrientations.Portrait));
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only the status code is set; execution continues to the ZIP step with no
                    // images and returns an empty stream.
                    WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.Unauthorized;
                }
            }

            // create ZIP
            bool containData = false;

            // The archive writes into outputStream; the using block closes it before the bytes are
            // copied out below.
            using (var zip = ZipArchive.OpenOnStream(outputStream))
            {

                // containData records whether at least one entry was written, which decides
                // between the archive and an empty stream.
                if (iconImage != null)
                {
                    containData = true;
                    // The icon entry is named icon.png; the two backgrounds get bg_landscape.png
                    // and bg_portrait.png.
                    using (Stream image = zip.AddFile("icon.png").GetStream(FileMode.Open, System.IO.FileAccess.ReadWrite))
                    {
                        image.Write(iconImage, 0, iconImage.Length);
                    }
                }

                if (backgroundImage != null)
                {
                    containData = true;
                    //landscape.png
                    using (Stream image = zip.AddFile("bg_landscape.png").GetStream(FileMode.Open, System.IO.FileAccess.ReadWrite))
                    {
                        image.Write(backgroundImage, 0, backgroundImage.Length);
                    }
                }

                if (backgroundImagePortrait != null)
                {
                    containData = true;
                    //portrait.png
                    using (Stream image = zip.AddFile("bg_portrait.png").GetStream(FileMode.Open, System.IO.FileAccess.ReadWrite))
                    {
                        image.Write(backgroundImagePortrait, 0, backgroundImagePortrait.Length);
                    }
                }
            }

            // Returns a new stream over a copy of the archive bytes, positioned at the start for
            // the caller to read.
            if (containData)
            {
                return new MemoryStream(outputStream.ToArray());
            }

            // An empty stream, not an empty archive, signals that no image was available.
            return new MemoryStream();

        }

        #endregion
    }
}
