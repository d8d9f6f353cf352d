/*
 * Builds the view model for a content object by asking the session's classification manager which
 * classifications the content fulfils and filling in the model's flags and the values those
 * classifications report. The static GenerateModel overload taking content does all the work
 * against whichever data provider it is given. The instance overloads pass in the controller's
 * SessionDataProvider, and the Guid overload first loads the content by its uid. A null content
 * yields a null model, and Index only returns the default view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.MRO.Classification;
using CYVIVEX.WebClient.DataProvider;
using CYVIVEX.WebClient.Models;

namespace CYVIVEX.WebClient.Controllers
{
    public class CYVIVEXContentController : CYVIVEXControllerBase
    {
        /// <summary>
        /// Awaits an already completed Task.Delay(0) so the action stays async, then renders the
        /// default view with no model.
        /// </summary>
        public async Task<ActionResult> Index()
        {
            await Task.Delay(0);
            return View();
        }

        private static async Task<CYVIVEXContentViewModel> GenerateModel(Guid uid, WebClientDataProvider sessionDataProvider)
        {
            // The content is loaded first; if none is found for the uid, the called overload
            // returns null.
            return await GenerateModel(await sessionDataProvider.GetContentWinX(uid), sessionDataProvider);
        }

        /// <summary>
        /// parentUID is not used in any lookup; it is only copied onto the model at the end.
        /// </summary>
        public static async Task<CYVIVEXContentViewModel> GenerateModel(IWinXContent content, WebClientDataProvider sessionDataProvider, Guid? parentUID = null)
        {
            await Task.Delay(0);
            // Callers get null instead of an exception for missing content and must check for it.
            if (content == null) return null;

            var model = new CYVIVEXContentViewModel
                        {
                            Content = content,
                        };

            // The manager may return null for any classification; the `?.` with `?? false` turns a
            // missing classification into a false flag.
            var taskClassification = sessionDataProvider.GetClassificationManager().GetTaskClassification();
            model.HasTaskClassification = (taskClassification?.FullfilledBy(content)) ?? false;
            var taskOwnerClassification = sessionDataProvider.GetClassificationManager().GetTaskOwnerClassification();
            model.HasTaskOwnerClassification = (taskOwnerClassification?.FullfilledBy(content)) ?? false;
            var inspectionTaskClassification = sessionDataProvider.GetClassificationManager().GetInspectionTaskClassification();
            model.HasInspectionTaskClassification = (inspectionTaskClassification?.FullfilledBy(content)) ?? false;
            var checkTaskClassification = sessionDataProvider.GetClassificationManager().GetCheckTaskClassification();
            model.HasCheckTaskClassification = (checkTaskClassification?.FullfilledBy(content)) ?? false;
            var measurementClassification = sessionDataProvider.GetClassificationManager().GetMeasurementTaskClassification();
            model.HasMeasurementTaskClassification = (measurementClassification?.FullfilledBy(content)) ?? false;
            var optionalClassification = sessionDataProvider.GetClassificationManager().GetOptionalTaskClassification();
            model.HasOptionalTaskClassification = (optionalClassification?.FullfilledBy(content)) ?? false;
            var queryClassification = sessionDataProvider.GetClassificationManager().GetQueryClassification();
            model.HasQueryClassification = (queryClassification?.FullfilledBy(content)) ?? false;

            // True when at least one property's meta property has Lockstatus Write; for example,
            // all read-only properties give false.
            model.HasEditableProperties = content.Properties.FirstOrDefault(x => x.MetaProperty.Lockstatus == LockStatus.Write) != null;

            // Unlike the other lookups, the status colour classification is chosen per content, so
            // the content is passed in.
            var statuscolorClassification = sessionDataProvider.GetClassificationManager().GetStatusColorClassification(content);
            model.HasStatuscolorClassification = (statuscolorClassification?.FullfilledBy(content)) ?? false;

            var valueReportingClassification = sessionDataProvider.GetClassificationManager().GetProgressReportingClassification();
            model.HasValueReportingClassification = (valueReportingClassification?.FullfilledBy(content)) ?? false;

            // A true flag implies the classification is non-null, because a null classification
            // gives false, so it can be dereferenced here.
            if (model.HasValueReportingClassification)
            {
                double? val = 0;
                DateTime? timestamp;
                string unit = "";
                // If no current value exists, ReportedValue and ReportedValueUnit stay unset.
                if (valueReportingClassification.TryGetCurrentValue(content, out val, out timestamp, out unit))
                {
                    model.ReportedValue = val;
                    model.ReportedValueUnit = unit;
                }

                // The selective list is set even when no current value could be read.
                model.ValidValueReportingSelectiveList = valueReportingClassification.GetValidSelectiveList(content);
            }

            if (model.HasTaskClassification)
            {
                // This is a static method, so the call binds to the ClassificationHandler type
                // rather than the controller property; a null result leaves TaskIsFinished false.
                var taskStateClassification = ClassificationHandler.CreateTaskClassification(content, sessionDataProvider);
                model.TaskIsFinished = (taskStateClassification?.TaskIsFinished(content)) ?? false;
            }

            if (model.HasStatuscolorClassification)
            {
                int? statusColor = 0;
                // Both a failed lookup and a successful one that yields null give colour 0.
                if (statuscolorClassification.TryGetStatusColor(content, out statusColor) && statusColor.HasValue)
                {
                    model.Statuscolor = statusColor.Value;
                }
                else
                {
                    model.Statuscolor = 0;
                }
            }

            var childInformationProviderClassification = sessionDataProvider.GetClassificationManager().GetChildInformationProviderClassification();
            model.HasChildInformationProviderClassification = (childInformationProviderClassification?.FullfilledBy(content)) ?? false;
            if (model.HasChildInformationProviderClassification)
            {
                // outCount is shared, but each count is assigned only when its own call succeeds,
                // so a failed document count leaves DocumentChildCount unset while
                // NonDocumentChildCount can still be filled.
                int outCount = 0;
                if (childInformationProviderClassification.TryGetDocumentCount(content, out outCount))
                {
                    model.DocumentChildCount = outCount;
                }
                if (childInformationProviderClassification.TryGetNonDocumentCount(content, out outCount))
                {
                    model.NonDocumentChildCount = outCount;
                }
            }

            model.HasUrlDocumentClassification = (sessionDataProvider.GetClassificationManager().GetUrlDocumentClassification()?.FullfilledBy(content)) ?? false;

            // Without a meta definition for the content's MetaUID, RedliningChildMetaDefinition
            // stays unset.
            var metaDef = await sessionDataProvider.GetMetaDefinitionWinX(content.MetaUID);
            if (metaDef != null)
            {
                // Child meta definitions are filtered by the redlined file document
                // classification; when several match, only the first is kept.
                var meta = await sessionDataProvider.GetPossibleChildMetaDefinitionsWinX(metaDef,
                    new IClassification[] { sessionDataProvider.GetClassificationManager().GetRedLinedFileDocumentClassification() });
                if (meta != null && meta.Count > 0)
                {
                    model.RedliningChildMetaDefinition = meta[0];
                }
            }

            model.ParentUID = parentUID;

            return model;
        }

        /// <summary>
        /// Instance shortcut that supplies this controller's SessionDataProvider.
        /// </summary>
        private async Task<CYVIVEXContentViewModel> GenerateModel(Guid uid)
        {
            return await GenerateModel(uid, SessionDataProvider);
        }

        /// <summary>
        /// Instance shortcut for already loaded content, without a parent uid.
        /// </summary>
        public async Task<CYVIVEXContentViewModel> GenerateModel(IWinXContent content)
        {
            return await GenerateModel(content, SessionDataProvider);
        }
    }
}
