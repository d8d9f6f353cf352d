/*
 * Declares the central registry for content classifications. Content is registered one item or one
 * batch at a time, the classification-related properties of a set of contents can be marked and
 * handed back per content Guid, and the content behind a collectable classification can be scanned
 * for. The remaining members are typed accessors. Each returns one classification interface, and
 * most of those interfaces expose bool-returning Try methods that take the content object to read
 * from or write to. A few accessors also have an overload that takes a specific content.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface IClassificationManager
    {
        /// <summary>
        /// checkClassificationProperties is optional and defaults to true, so a plain
        /// RegisterContent(content) call always passes true; callers must pass false explicitly to
        /// skip that check.
        /// </summary>
        void RegisterContent(IWinXContent content, bool checkClassificationProperties = true);
        /// <summary>
        /// Batch overload with the same default of true for the flag; C# picks it for any
        /// IEnumerable&lt;IWinXContent&gt; argument, including lists and arrays.
        /// </summary>
        void RegisterContent(IEnumerable<IWinXContent> contents, bool checkClassificationProperties = true);

        /// <summary>
        /// The method returns void, so results come back only through the out dictionary. It is
        /// keyed by content Guid, and each value is the sequence of properties to update for that
        /// content; callers read it after the call returns.
        /// </summary>
        void MarkClassificationProperties(IEnumerable<IWinXContent> contents,
            out IDictionary<Guid, IEnumerable<IProperty>> propertiesToUpdate);

        /// <summary>
        /// Accepts only collectable classifications, the kind that keep a registered instance list
        /// and hand out their Guids (see ICollectableClassification). It returns plain IContent
        /// rather than IWinXContent.
        /// </summary>
        IEnumerable<IContent> ScanForContent(ICollectableClassification classification);

        void Reset();

        IGeoClassification GetGeoClassification();
        /// <summary>
        /// IViewPointGeoClassification extends IGeoClassification, so the returned object answers
        /// the plain geo getters as well as the viewpoint one.
        /// </summary>
        IViewPointGeoClassification GetViewPointGeoClassification();
        IOfflineAvailableDocumentClassification GetOfflineAvailableDocumentClassification();
        IStatusColorClassification GetStatusColorClassification();
        /// <summary>
        /// Overload bound to a specific content; the parameterless form above returns the same
        /// interface type without reference to any content.
        /// </summary>
        IStatusColorClassification GetStatusColorClassification(IWinXContent content);
        IFileDocumentClassification GetFileDocumentClassification();
        IRedLinedFileDocumentClassification GetRedLinedFileDocumentClassification();
        IMapOverlayClassification GetMapOverlayClassification();
        IGeographyClassification GetGeographyClassification();
        ILineClassification GetLineClassification();
        /// <summary>
        /// IPolygonClassification extends IGeographyClassification, so a polygon classification
        /// also answers the line colour, width, type, points and z-level getters.
        /// </summary>
        IPolygonClassification GetPolygonClassification();
        IObjectWithLocationInfoClassification GetObjectWithLocationInfoClassification();
        IPopUpFIleDocumentClassification GetPopUpFIleDocumentClassification();
        IEditableDocumentClassification GetEditableDocumentClassification();
        IThumbnailedFileClassification GetThumbnailedFileClassification();
        IOfflineQueryClassification GetOfflineQueryClassification();
        IOfflineTemplateQueryClassification GetOfflineTemplateQueryClassification();
        ITemplatableDataClassification GetTemplatableDataClassification();
        IQueryClassification GetQueryClassification();
        IFreeTextQueryClassification GetFreeTextQueryClassification();
        /// <summary>
        /// These four accessors form query and object pairs. The scan-query interfaces get and set
        /// a code on a query content, while the object interfaces also map a code back to a set of
        /// instance Guids.
        /// </summary>
        IOpticalCodeScanQueryClassification GetOpticalCodeScanQueryClassification();
        IObjectWithOpticalCodeClassification GetObjectWithOpticalCodeClassification();
        IRFIDCodeScanQueryClassification GetRFIDCodeScanQueryClassification();
        IObjectWithRFIDCodeClassification GetObjectWithRFIDCodeClassification();
        IProximityBeaconClassification GetProximityBeaconClassification();
        IMapLayerClassification GetMapLayerClassification();
        IMapLayerWithImageClassification GetMapLayerWithImageClassification();
        IMapItemClassification GetMapItemClassification();
        ISortedItemClassification GetSortedItemClassification();
        IUrlDocumentClassification GetUrlDocumentClassification();
        INamedObjectClassification GetNamedObjectClassification();
        IChildInformationProviderClassification GetChildInformationProviderClassification();
        IThumbnailedDocumentClassification GetThumbnailedDocumentClassification();
        /// <summary>
        /// IDocumentClassification is the base of the file, URL, thumbnailed and text document
        /// interfaces returned by neighbouring accessors, and each of those has its own accessor.
        /// </summary>
        IDocumentClassification GetDocumentClassification();
        ITextDocumentClassification GetTextDocumentClassification();
        IPOIGroupClassification GetPOIGroupClassification();
        IPOIGroupItemClassification GetPOIGroupItemClassification();
        IBuildingClassification GetBuildingClassification();
        IBuildingLevelClassification GetBuildingLevelClassification();
        IAlternativeViewClassification GetAlternativeViewClassification();
        IHasAlternativeChildClassification GetHasAlternativeChildClassification();
        IObjectWithOCRTextClassification GetObjectWithOCRTextClassification();
        IPropertyWizardClassification GetPropertyWizardClassification();
        IRemainAtCreationClassification GetRemainAtCreationClassification();
        IObjectContainerClassification GetObjectContainerClassification();
        IPreloadChildrenClassification GetPreloadChildrenClassification();
        IUpdateOnChildChangedClassification GetUpdateOnChildChangedClassification();
        IHierarchyFilterableClassification GetHierarchyFilterableClassification();
        IHierarchyFilterableFolderClassification GetHierarchyFilterableFolderClassification();
        IARItemVisibilityClassification GetARItemVisibilityClassification();
        IOCRInventoryClassification GetOCRInventoryClassification();
        IInventoryCollectorClassification GetInventoryCollectorClassification();
        IShowDocumentsClassification GetShowDocumentsClassification();
        IShowPropertiesClassification GetShowPropertiesClassification();

        /// <summary>
        /// C# resolves the MRO.Classification prefix by searching outward from
        /// CYVIVEX.Kernel.Classification for the first MRO namespace. The task, project and
        /// value-series types therefore come from that namespace, not from this file's using
        /// directives.
        /// </summary>
        MRO.Classification.ITaskClassification GetTaskClassification();
        /// <summary>
        /// The task and task-owner accessors each come as a content overload plus a parameterless
        /// one; the task-owner pair below lists its content overload first.
        /// </summary>
        MRO.Classification.ITaskClassification GetTaskClassification(IWinXContent content);
        MRO.Classification.ITaskOwnerClassification GetTaskOwnerClassification(IWinXContent content);
        MRO.Classification.ITaskOwnerClassification GetTaskOwnerClassification();
        MRO.Classification.IWorkPackageClassification GetWorkPackageClassification();
        MRO.Classification.IInspectionTaskClassification GetInspectionTaskClassification();
        MRO.Classification.ICheckTaskClassification GetCheckTaskClassification();
        MRO.Classification.IOptionalTaskClassification GetOptionalTaskClassification();
        MRO.Classification.IMeasurementTaskClassification GetMeasurementTaskClassification();
        MRO.Classification.IProgressReportingClassification GetProgressReportingClassification();
        MRO.Classification.ISequentialTaskClassification GetSequentialTaskClassification();

        MRO.Classification.IProjectInfoClassification GetProjectInfoClassification();
        MRO.Classification.IProjectClassification GetProjectClassification();

        MRO.Classification.IKeyValueClassification GetKeyValueClassification();
        MRO.Classification.IValueSeriesClassification GetValueSeriesClassification();
        /// <summary>
        /// Unlike its MRO-qualified neighbours, ILiveValueClassification is unqualified, so it is
        /// resolved from this namespace, its enclosing namespaces or the using directives.
        /// </summary>
        ILiveValueClassification GetLiveValueClassification();

        IUnlockGroupByScanClassification GetUnlockGroupByScanClassification();

        IUnlockByScanClassification GetUnlockByScanClassification();

        IChildAreaTemplateClassification GetChildAreaTemplateClassification();
        IChildItemTemplateClassification GetChildItemTemplateClassification();
        IIconClassification GetIconClassification();
        IObjectWithIconClassification GetObjectWithIconClassification();

        /// <summary>
        /// Returns the IHoloLensAnchorTransferBatchClassification type, whose LoadBatch and
        /// TryCommitBatch move anchor data as byte arrays.
        /// </summary>
        IHoloLensAnchorTransferBatchClassification GetHoloLensAnchorStoreClassification();
        
        IAnnotationsClassification GetAnnotationsClassification();

        IHotSpotsClassification GetHotSpotsClassification();

        IARMarkerClassification GetARMarkerClassification();
        IARMarkerQueryClassification GetARMarkerQueryClassification();

        IARContentTransformationClassification GetARContentTransformationClassification();

        IPopupClassification GetPopupClassification();


    }
}
