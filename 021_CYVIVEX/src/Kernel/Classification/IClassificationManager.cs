/*
 * Central access point for classifications. Contents are registered with it singly or in batches,
 * their classification properties can be marked, and its state can be reset. Every other member
 * hands out one classification interface. Several of these extend others shown here, so one object
 * can fill more than one role. Three getters also have an overload that takes a content.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.MRO.Classification;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface IClassificationManager
    {
        /// <summary>
        /// Both RegisterContent overloads default checkClassificationProperties to true, so callers
        /// skip that check only by passing false.
        /// </summary>
        void RegisterContent(IWinXContent content, bool checkClassificationProperties = true);

        void RegisterContent(IEnumerable<IWinXContent> contents, bool checkClassificationProperties = true);

        /// <summary>
        /// Results come back only through the out dictionary, which groups the properties to update
        /// under a Guid key.
        /// </summary>
        void MarkClassificationProperties(IEnumerable<IWinXContent> contents, out IDictionary<Guid, IEnumerable<IProperty>> propertiesToUpdate);

        /// <summary>
        /// This manager-level Reset is separate from IClassification.Reset, which each
        /// classification declares for itself.
        /// </summary>
        void Reset();

        IGeoClassification GetGeoClassification();

        IOfflineAvailableDocumentClassification GetOfflineAvailableDocumentClassification();

        IStatusColorClassification GetStatusColorClassification();

        /// <summary>
        /// Content-taking overload next to the parameterless form; task and task-owner
        /// classifications follow the same pattern further down.
        /// </summary>
        IStatusColorClassification GetStatusColorClassification(IWinXContent content);

        /// <summary>
        /// IEditableDocumentClassification extends this interface, which in turn extends
        /// IDocumentClassification.
        /// </summary>
        IFileDocumentClassification GetFileDocumentClassification();

        IRedLinedFileDocumentClassification GetRedLinedFileDocumentClassification();

        IMapOverlayClassification GetMapOverlayClassification();

        IGeographyClassification GetGeographyClassification();

        ILineClassification GetLineClassification();

        IPolygonClassification GetPolygonClassification();

        IPopUpFIleDocumentClassification GetPopUpFIleDocumentClassification();

        /// <summary>
        /// Its result is also an IFileDocumentClassification and an IDocumentClassification, so it
        /// can be used wherever those are expected.
        /// </summary>
        IEditableDocumentClassification GetEditableDocumentClassification();

        IThumbnailedFileClassification GetThumbnailedFileClassification();

        IQueryClassification GetQueryClassification();

        IOpticalCodeScanQueryClassification GetOpticalCodeScanQueryClassification();

        IObjectWithOpticalCodeClassification GetObjectWithOpticalCodeClassification();

        IRFIDCodeScanQueryClassification GetRFIDCodeScanQueryClassification();

        IObjectWithRFIDCodeClassification GetObjectWithRFIDCodeClassification();

        IMapLayerClassification GetMapLayerClassification();

        IMapLayerWithImageClassification GetMapLayerWithImageClassification();

        IMapItemClassification GetMapItemClassification();

        ISortedItemClassification GetSortedItemClassification();

        IUrlDocumentClassification GetUrlDocumentClassification();

        INamedObjectClassification GetNamedObjectClassification();

        /// <summary>
        /// Returns the classification that reads document and non-document child counts of a
        /// content.
        /// </summary>
        IChildInformationProviderClassification GetChildInformationProviderClassification();

        IThumbnailedDocumentClassification GetThumbnailedDocumentClassification();

        IDocumentClassification GetDocumentClassification();

        ITextDocumentClassification GetTextDocumentClassification();

        IPOIGroupClassification GetPOIGroupClassification();

        IPOIGroupItemClassification GetPOIGroupItemClassification();

        IBuildingClassification GetBuildingClassification();

        /// <summary>
        /// The returned interface also extends IPOIGroupClassification, IGeoClassification and
        /// ICollectableClassification, so it can be passed wherever any of those is expected.
        /// </summary>
        IBuildingLevelClassification GetBuildingLevelClassification();

        /// <summary>
        /// This classification is collectable, so its instances can be registered, deregistered and
        /// listed by UID.
        /// </summary>
        IAlternativeViewClassification GetAlternativeViewClassification();

        IHasAlternativeChildClassification GetHasAlternativeChildClassification();

        IObjectWithOCRTextClassification GetObjectWithOCRTextClassification();

        IPropertyWizardClassification GetPropertyWizardClassification();

        IRemainAtCreationClassification GetRemainAtCreationClassification();

        IObjectContainerClassification GetObjectContainerClassification();

        IPreloadChildrenClassification GetPreloadChildrenClassification();

        IOCRInventoryClassification GetOCRInventoryClassification();

        IInventoryCollectorClassification GetInventoryCollectorClassification();

        IShowDocumentsClassification GetShowDocumentsClassification();

        IShowPropertiesClassification GetShowPropertiesClassification();

        ITaskClassification GetTaskClassification();

        ITaskClassification GetTaskClassification(IContent content);

        ITaskOwnerClassification GetTaskOwnerClassification(IContent content);

        ITaskOwnerClassification GetTaskOwnerClassification();

        IWorkPackageClassification GetWorkPackageClassification();

        IInspectionTaskClassification GetInspectionTaskClassification();

        ICheckTaskClassification GetCheckTaskClassification();

        IOptionalTaskClassification GetOptionalTaskClassification();

        IMeasurementTaskClassification GetMeasurementTaskClassification();

        IProgressReportingClassification GetProgressReportingClassification();

        IProjectInfoClassification GetProjectInfoClassification();

        IProjectClassification GetProjectClassification();

        IKeyValueClassification GetKeyValueClassification();

        IValueSeriesClassification GetValueSeriesClassification();

        ILiveValueClassification GetLiveValueClassification();

        IUnlockGroupByScanClassification GetUnlockGroupByScanClassification();

        IUnlockByScanClassification GetUnlockByScanClassification();

        /// <summary>
        /// Returns the classification that reads an area template name; the item template
        /// counterpart follows.
        /// </summary>
        IChildAreaTemplateClassification GetChildAreaTemplateClassification();

        IChildItemTemplateClassification GetChildItemTemplateClassification();

        IIconClassification GetIconClassification();

        IObjectWithIconClassification GetObjectWithIconClassification();
    }
}
