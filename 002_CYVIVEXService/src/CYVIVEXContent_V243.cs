/*
 * Adds diagnosis operations to the service. ServiceURLDiagnosis lists the URL the current request
 * arrived on, the web service URL of the USAM invoker, and the push service URL. SystemDiagnosis
 * runs service initialization and, when it succeeds and the token is valid, runs the file-system,
 * logging and customizing analyzers into one result object. A diagnosis document can be uploaded
 * into a temporary file keyed by DIAGNOSIS_DOC_ID and its extension, then downloaded again by
 * extension. The analyzer steps are protected virtual so later versions can replace them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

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
    /// CYVIVEXContent_V243
    /// </summary>
    // ################################################################################
    // ################################################################################

    public class CYVIVEXContent_V243 : CYVIVEXContent_V240, IUBIKContent_V243
    {

        /// <summary>
        /// Reports V0243 as the service level of this class.
        /// </summary>
        protected override ServiceVersions ServiceVersion()
        {
            return CYVIVEX.Service.ServiceVersions.V0243;
        }

        // ##############################################################################
        #region public primitive service methods
        // ##############################################################################

        public virtual DTO.V243.ServiceURLInformation[] ServiceURLDiagnosis(string authentication, string version)
        {
            // The list is returned as an array in every case, so a failed initialization or an
            // invalid token yields an empty array rather than null.
            List<DTO.V243.ServiceURLInformation> serviceURLInformation = new List<DTO.V243.ServiceURLInformation>();

            ErrorContainer errorContainer = new BCDataShipment();
            // Initialization comes before the token check because validation needs the
            // environment.
            if (InitializeIfNecessary(errorContainer))
            {
                if (Environment.ValidTokenID(authentication, errorContainer))
                {
                    // reply current service URL that is building the outgoing shipments
                    try
                    {
                        // The URL is the To header of the incoming WCF message. If reading it
                        // throws, for example with no current operation context, this entry is
                        // simply left out.
                        serviceURLInformation.Add(new DTO.V243.ServiceURLInformation()
                        {
                            URLType = DTO.V243.ServiceURLType.ServiceInternal,
                            URL = OperationContext.Current.RequestContext.RequestMessage.Headers.To.ToString()
                        });
                    }
                    catch (Exception)
                    {
                    }

                    // The invoker entry is added only when an invoker is available; the push
                    // service entry below is added unconditionally.
                    if (Environment != null && Environment.GetUSAMInvoker() != null)
                    {
                        serviceURLInformation.Add(new DTO.V243.ServiceURLInformation()
                        {
                            URLType = DTO.V243.ServiceURLType.ProvidedServiceExpectation,
                            URL = Environment.GetUSAMInvoker().WebServiceUrl
                        });
                    }

                    // reply PushService URL that is an alternate channel to the Service WCF
                    serviceURLInformation.Add(new DTO.V243.ServiceURLInformation()
                    {
                        URLType = DTO.V243.ServiceURLType.PushService,
                        URL = Environment.PushServiceUrl
                    });

                }
            }

            return serviceURLInformation.ToArray();
        }


        /// <summary>
        /// executes the diagnosis for the service and strategy implementation
        /// </summary>
        /// <param name="authentication"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public virtual DTO.V243.SystemDiagnosisResult SystemDiagnosis(string authentication, string version)
        {
            // The result object is returned even on failure; sub-results that did not run stay
            // unset.
            DTO.V243.SystemDiagnosisResult result = new DTO.V243.SystemDiagnosisResult();

            // initialize service only
            result.InitializeResult = InitializeDiagnosis();
            // If initialization fails or gives no result, only InitializeResult is filled and the
            // token is never checked.
            if (result.InitializeResult != null && result.InitializeResult.OK)
            {
                ErrorContainer errorContainer = new BCDataShipment();
                if (Environment.ValidTokenID(authentication, errorContainer))
                {
                    // The file-system analysis is stored in RightsResult.
                    result.RightsResult = FileSystemDiagnosis();
                    result.LoggingResult = LoggingDiagnosis();
                    result.CustomizingResult = CustomizingDiagnosis();
                }
            }

            return result;
        }

        #endregion


        // ##############################################################################
        #region protected extended service methods for V243
        // ##############################################################################

        protected virtual DTO.V243.SystemInitializationResult InitializeDiagnosis()
        {
            DTO.V243.SystemInitializationResult result = new DTO.V243.SystemInitializationResult();
            // The result object doubles as the error container, so initialization errors land in
            // the returned diagnosis.
            result.OK = InitializeIfNecessary(result);
            return result;
        }

        protected virtual DTO.V243.FileSystemDiagnosisResult FileSystemDiagnosis()
        {
            // Analyzes the environment's file system; the analyzer's own result type is returned
            // unchanged.
            Classes.Tools.FileSystemDiagnosisAnalyzer analyzer = new Classes.Tools.FileSystemDiagnosisAnalyzer(Environment.FileSystem);
            return analyzer.Analyze();
        }

        /// <summary>
        /// runs the diagnosis for the logging subsystem
        /// </summary>
        /// <returns></returns>
        protected virtual DTO.V243.LoggingDiagnosisResult LoggingDiagnosis()
        {
            DTO.V243.LoggingDiagnosisResult result = new DTO.V243.LoggingDiagnosisResult();

            string[] failed = null;
            string[] tested = null;
            Classes.Tools.LoggingDiagnosisAnalzyer analyzer = new Classes.Tools.LoggingDiagnosisAnalzyer();
            // OK comes from Analyze, and the categories it tested are passed on to the caller.
            result.OK = analyzer.Analyze(out tested, out failed);

            result.TestedLogCategories = tested;

            return result;
        }


        protected virtual DTO.V243.CustomizingDiagnosisResult CustomizingDiagnosis()
        {
            // The analyser receives the customizing manager and the kernel version and returns its
            // result directly.
            Classes.Tools.CustomizingDiagnosisAnalyser analyser = new Classes.Tools.CustomizingDiagnosisAnalyser(Environment.CustomizingManager, Environment.KERNEL_VERSION);
            return analyser.Analyze();
        }

        #endregion

        #region File upload and download for diagnosis

        /// <summary>
        /// One ID shared by upload and download, so a later upload with the same extension replaces
        /// the earlier temporary file.
        /// </summary>
        protected Guid DIAGNOSIS_DOC_ID = Guid.Empty;


        public BroadcastEnvelope UploadDocumentDiagnosis(System.IO.Stream stream)
        {
            // Returned in every case; OK is set only when the temporary file exists after saving.
            BroadcastEnvelope outputUploadEnvelope = new BroadcastEnvelope();

            if (stream != null)
            {
                // For this stream upload, authentication, file extension and service version
                // arrive as HTTP headers rather than parameters.
                string authentication = WebOperationContext.Current.IncomingRequest.Headers[AUTHENTIFICATION_HEADER];
                string extension = WebOperationContext.Current.IncomingRequest.Headers[FILE_TYPE_HEADER];
                string version = WebOperationContext.Current.IncomingRequest.Headers["serviceVersion"];

                if (InitializeIfNecessary(outputUploadEnvelope))
                {
                    if (Environment.ValidTokenID(authentication, outputUploadEnvelope))
                    {
                        // With no extension header nothing is saved, and the envelope goes back
                        // without OK or an error code set here.
                        if (!String.IsNullOrEmpty(extension))
                        {
                            // The stream is written to a temporary file for DIAGNOSIS_DOC_ID; an
                            // empty path means saving failed.
                            string fullPath = SaveStreamToTemporaryFile(stream, DIAGNOSIS_DOC_ID, extension, outputUploadEnvelope);

                            if (!String.IsNullOrEmpty(fullPath))
                            {
                                // The file's existence is checked again so a save that returned a
                                // path but wrote nothing is reported as InternalError.
                                if (Environment.FileSystem.FileExists(fullPath))
                                {
                                    outputUploadEnvelope.OK = true;
                                }
                                else
                                {
                                    outputUploadEnvelope.SetErrorCode(BroadcastErrorCodes.InternalError, "Temporary File was not written !");
                                }
                            }
                        }
                    }
                }
            }

            return outputUploadEnvelope;
        }

        public Stream DownloadDocumentDiagnosis(string fileExtension, string authentication, string version)
        {
            ErrorContainer errorContainer = new BCDataShipment();
            // Short-circuit order: the token is validated only after initialization succeeds.
            if (InitializeIfNecessary(errorContainer) && Environment.ValidTokenID(authentication, errorContainer))
            {
                // Builds the temporary path from the shared diagnosis ID and the extension as
                // adjusted by FixFileExtensionString.
                string filename = Environment.FileSystem.GetFilePath(DocumentTypes.Temp, DIAGNOSIS_DOC_ID, CyvivexServiceImplementation_V210.FixFileExtensionString(fileExtension));
                return DownloadToStream(filename);
            }

            // Unauthorized is also reported when initialization fails, not just when the token is
            // rejected.
            WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.Unauthorized;
            return new MemoryStream();
        }

        #endregion

    }
}
