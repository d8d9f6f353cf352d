/*
 * Central registry that lazily creates one instance of each classification per manager and decides
 * which of them apply to a piece of content. RegisterContent walks the list from
 * GetSystemClassifications. It hands each matching classification's processors to the content and
 * records instance UIDs for collectable ones. It then recomputes each property's preload flag by
 * asking every listed classification. The constructor publishes the data provider and the manager
 * through static properties, which the static ScanForContent relies on. Static Filter helpers
 * narrow content lists by classification, and Reset forwards to every listed classification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Utility.ClassificationProcessor;

namespace CYVIVEX.Kernel.Classification
{
    public class ClassificationManager : IClassificationManager
    {
        /// <summary>
        /// Written by every constructor call, so the provider of the most recently constructed
        /// manager wins. It is null until a manager exists, and in that case ScanForContent returns
        /// an empty list.
        /// </summary>
        internal static IDataProvider DataProviderInstance { get; private set; }
        /// <summary>
        /// Points at the most recently constructed manager; it is set alongside
        /// DataProviderInstance and is not read anywhere else in this class.
        /// </summary>
        internal static IClassificationManager ClassificationManagerInstance { get; private set; }

        #region General Clasifivations
        /// <summary>
        /// Each field below caches the instance returned by its matching Get method. It is null
        /// until that getter's first call and is then reused for the life of this manager, so every
        /// caller and every pass over GetSystemClassifications sees the same object and any state
        /// it holds.
        /// </summary>
        private IGeoClassification m_geo = null;
        private IStatusColorClassification m_statusColor = null;
        private IStatusColorClassification m_statusColorForValueReporting = null;
        private IFileDocumentClassification m_fileDocument = null;
        private IRedLinedFileDocumentClassification m_redLinedFileDocument = null;
        private IPopUpFIleDocumentClassification m_popupFile = null;
        private IEditableDocumentClassification m_editableFile = null;
        private IThumbnailedFileClassification m_thumbnail = null;
        private IQueryClassification m_query = null;
        private IOpticalCodeScanQueryClassification m_ocScanQuery = null;
        private IObjectWithOpticalCodeClassification m_oOpticalCode = null;
        private IRFIDCodeScanQueryClassification m_rfidCodeScanQuery = null;
        private IObjectWithRFIDCodeClassification m_rfidCode = null;
        private IMapItemClassification m_mapItem = null;
        private IMapLayerClassification m_mapLayer = null;
        private IMapLayerWithImageClassification m_mapLayerWithImage = null;
        private ISortedItemClassification m_sortedItem = null;

        private CYVIVEX.MRO.Classification.IMeasurementTaskClassification m_measurementTask = null;
        private CYVIVEX.MRO.Classification.IProgressReportingClassification m_progressReporting = null;
        private IUrlDocumentClassification m_urlDoc = null;
        private INamedObjectClassification m_name = null;
        private IDocumentClassification m_document = null;
        private ITextDocumentClassification m_textdocument = null;
        private IThumbnailedDocumentClassification m_thumbnaileddocument = null;
        /// <summary>
        /// Backs GetChildInformationProviderClassification despite its field name.
        /// </summary>
        private IChildInformationProviderClassification m_documentowner = null;

        
        private IPOIGroupClassification m_poiGroup = null;
        private IPOIGroupItemClassification m_poiGroupItem = null;

        private IObjectWithOCRTextClassification m_objectWithOCRText = null;

        /// <summary>
        /// Caches for the task family. GetTaskClassification fills m_taskClassification with a
        /// CompatibleTaskClassification, and GetTaskClassification(content) chooses among several
        /// of these caches.
        /// </summary>
        private CYVIVEX.MRO.Classification.ITaskClassification m_taskClassification = null;
        private CYVIVEX.MRO.Classification.ITaskOwnerClassification m_taskOwnerClassification = null;
        private CYVIVEX.MRO.Classification.IWorkPackageClassification m_workPackageClassification = null;
        private CYVIVEX.MRO.Classification.IOptionalTaskClassification m_optionalTaskClassification = null;
        private CYVIVEX.MRO.Classification.IInspectionTaskClassification m_inspectionTaskClassification = null;
        private CYVIVEX.MRO.Classification.ICheckTaskClassification m_checkTaskClassification = null;
        private CYVIVEX.MRO.Classification.IProjectClassification m_projectClassification = null;
        private CYVIVEX.MRO.Classification.IProjectInfoClassification m_projectInfoClassification = null;
        private CYVIVEX.MRO.Classification.IKeyValueClassification m_keyValueClassification = null;
        private CYVIVEX.MRO.Classification.IValueSeriesClassification m_valueSeriesClassification = null;

        private IUnlockGroupByScanClassification m_unlockGroupByScanClassification = null;
        private IUnlockByScanClassification m_unlockByScanClassification = null;

        private IShowPropertiesClassification m_showPropertiesClassification = null;
        private IShowDocumentsClassification m_showDocumentsClassification = null;
        private IAlternativeViewClassification m_alternativeViewClassification = null;
        private IHasAlternativeChildClassification m_hasAltChildClassification = null;
        private IChildAreaTemplateClassification m_childAreaTemplateClassification = null;
        private IChildItemTemplateClassification m_childItemTemplateClassification = null;
        private IOfflineAvailableDocumentClassification m_offlineAvailableDocClassification = null;
        private IPropertyWizardClassification m_propertyWizardClassification = null;
        private IRemainAtCreationClassification m_remainAtCreationClassification = null;
        private IObjectContainerClassification m_objectContainerClassification = null;
        private IIconClassification m_iconClassification = null;
        private IObjectWithIconClassification m_objectWithIconClassification = null;
        private IPreloadChildrenClassification m_preloadChildrenClassification = null;
        private IMapOverlayClassification m_mapOverlay = null;
        private IGeographyClassification m_geography = null;
        private ILineClassification m_line = null;
        private IPolygonClassification m_polygon = null;
        /// <summary>
        /// GetBuildingClassification fills this with a BuildingClassification. That class
        /// implements ICollectableClassification, so RegisterContent records the UID of every
        /// content it matches.
        /// </summary>
        private IBuildingClassification m_building = null;
        private IBuildingLevelClassification m_buildingLevl = null;
        private IOCRInventoryClassification m_ocrInventory = null;
        private IInventoryCollectorClassification m_inventoryCollector = null;
        private ILiveValueClassification m_liveValue = null;
        #endregion

        /// <summary>
        /// Only stores the provider and publishes this instance statically. No classification is
        /// built here; each one is created on first use by its getter.
        /// </summary>
        public ClassificationManager(CYVIVEX.WinX.Library.Interfaces.IDataProvider dataProvider)
        {
            DataProviderInstance = dataProvider;
            ClassificationManagerInstance = this;
        }

        /// <summary>
        /// Builds a new array on every call, but each element comes from a caching getter, so the
        /// objects are the same across calls. The array order is the order in which RegisterContent
        /// applies classifications and Reset visits them. Getters left out of this list are never
        /// consulted by RegisterContent, the preload-flag checks or Reset; examples are
        /// GetNamedObjectClassification, GetInspectionTaskClassification,
        /// GetCheckTaskClassification and GetLiveValueClassification. Because the method is
        /// virtual, a subclass can change the set, and overriding a single virtual getter also
        /// changes what lands in this array.
        /// </summary>
        protected virtual IClassification[] GetSystemClassifications()
        {
            return (new IClassification[]{
                                                        GetGeoClassification(),
                                                        GetStatusColorClassification(),
                                                        GetFileDocumentClassification(),
                                                        GetRedLinedFileDocumentClassification(),
                                                        GetEditableDocumentClassification(),
                                                        GetThumbnailedFileClassification(),
                                                        GetQueryClassification(),
                                                        GetOpticalCodeScanQueryClassification(),
                                                        GetObjectWithOpticalCodeClassification(),
                                                        GetRFIDCodeScanQueryClassification(),
                                                        GetObjectWithRFIDCodeClassification(),
                                                        GetTaskClassification(),
                                                        GetTaskOwnerClassification(),
                                                        GetWorkPackageClassification(),
                                                        GetOptionalTaskClassification(),
                                                        GetMapItemClassification(),
                                                        GetMapLayerClassification(),
                                                        GetMapLayerWithImageClassification(),
                                                        GetMeasurementTaskClassification(),
                                                        GetPopUpFIleDocumentClassification(),
                                                        GetSortedItemClassification(),
                                                        GetUrlDocumentClassification(),
                                                        GetProgressReportingClassification(),
                                                        GetDocumentClassification(),
                                                        GetChildInformationProviderClassification(),
                                                        GetThumbnailedDocumentClassification(),
                                                        GetTextDocumentClassification(),
                                                        GetPOIGroupClassification(),
                                                        GetPOIGroupItemClassification(),
                                                        GetBuildingClassification(),
                                                        GetBuildingLevelClassification(),
                                                        GetInventoryCollectorClassification(),
                                                        GetOCRInventoryClassification(),
                                                        GetObjectWithOCRTextClassification(),
                                                        GetGeographyClassification(),
                                                        GetLineClassification(),
                                                        GetPolygonClassification(),
                                                        GetUnlockByScanClassification(),
                                                        GetUnlockGroupByScanClassification(),
                                                        GetProjectClassification(),
                                                        GetAlternativeViewClassification(),
                                                        GetHasAlternativeChildClassification(),
                                                        GetChildAreaTemplateClassification(),
                                                        GetChildItemTemplateClassification(),
                                                        GetOfflineAvailableDocumentClassification() });
        }

        /// <summary>
        /// Attaches behavior to one content. Every listed classification that FullfilledBy accepts
        /// gets its own SetClassificationProcessors call, in list order, so a content matching
        /// several classifications receives several calls. A null content returns at once, which
        /// also skips the property check.
        /// </summary>
        public virtual void RegisterContent(IWinXContent content, bool checkClassificationProperties = true)
        {
            if (content == null) return;
            foreach (var classification in GetSystemClassifications())
            {
                if (classification.FullfilledBy(content))
                {
                    // The processor sequence is materialised with ToArray before being handed to
                    // the content.
                    content.SetClassificationProcessors(classification.GetProcessors(content).ToArray());
                    // Collectable classifications also record the content UID. For example, a
                    // content matching the building classification has its UID passed to
                    // BuildingClassification.RegisterInstance, which forwards to the inherited
                    // registration.
                    if (classification is ICollectableClassification)
                    {
                        ((ICollectableClassification)classification).RegisterInstance(content.UID);
                    }
                }
            }
            // Property flags are recomputed only after all classifications have been applied. The
            // batch overload passes false here so that it can make one pass over all contents at
            // the end.
            if (checkClassificationProperties)
                CheckClassificationProperties(new IWinXContent[] { content });
        }

        /// <summary>
        /// Registers each content with the property check suppressed, then runs one check over the
        /// whole sequence. The sequence is enumerated twice, once to register and once to check, so
        /// a lazily generated sequence must yield the same contents both times. A null sequence
        /// throws at the foreach.
        /// </summary>
        public virtual void RegisterContent(IEnumerable<IWinXContent> contents, bool checkClassificationProperties = true)
        {
            foreach (var content in contents)
             RegisterContent(content, false);
            if (checkClassificationProperties)
                CheckClassificationProperties(contents);
        }

        /// <summary>
        /// Sets IsPreloadProperty on every raw property of each content to whether any listed
        /// classification claims it, and skips contents whose RawProperties is null. The flag is
        /// overwritten, not only raised, so a property that is no longer claimed goes back to
        /// false.
        /// </summary>
        private void CheckClassificationProperties(IEnumerable<IWinXContent> contents)
        {
            bool newValue = false;

            foreach (IWinXContent content in contents)
            {
                if (content.RawProperties != null)
                {
                    foreach (IProperty property in content.RawProperties)
                    {
                        // Cleared for each property, so a true from one property cannot carry over
                        // to the next.
                        newValue = false;
                        // The list is fetched again for every property; the instances are cached,
                        // so only the array is rebuilt.
                        foreach (IClassification classification in GetSystemClassifications())
                        {
                            // Non-short-circuit OR: every classification is asked even after one
                            // returns true. For example, answers of false, true, false leave the
                            // flag true, and all false leave it false.
                            newValue |= classification.IsClassificationProperty(property, content);

                        }
                        property.IsPreloadProperty = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same preload computation as CheckClassificationProperties and also reports
        /// which properties changed. The output dictionary is keyed by content UID and holds only
        /// properties whose IsPreloadProperty differs from the newly computed value. Contents with
        /// no change get no entry, so an unchanged input yields an empty dictionary. Unlike the
        /// private check, this reads RawProperties without a null guard, so every content must
        /// supply it.
        /// </summary>
        public void MarkClassificationProperties(IEnumerable<IWinXContent> contents, out IDictionary<System.Guid, IEnumerable<IProperty>> propertiesToUpdate)
        {
            propertiesToUpdate = new Dictionary<System.Guid, IEnumerable<IProperty>>();
            bool newValue = false;
            IEnumerable<IProperty> changedProperties = null;
            foreach (IWinXContent content in contents)
            {
                changedProperties = null;
                // Looked up first so that two contents sharing a UID append to one list rather
                // than replacing each other's entry. Otherwise changedProperties stays null until
                // a change is found.
                propertiesToUpdate.TryGetValue(content.UID, out changedProperties);
                foreach (IProperty property in content.RawProperties)
                {
                    newValue = false;
                    foreach (IClassification classification in GetSystemClassifications())
                    {
                        newValue |= classification.IsClassificationProperty(property, content);

                    }
                    // Compares before the assignment below. For example, a property that is
                    // currently false and is now claimed by some classification is recorded, then
                    // set to true; a property already true and still claimed is not recorded.
                    if (property.IsPreloadProperty != newValue)
                    {
                        // The list is created lazily and stored in the dictionary at once, so
                        // later additions through the same reference show up there; the cast below
                        // relies on every list here being created this way.
                        if (changedProperties == null)
                        {
                            changedProperties = new List<IProperty>();
                            propertiesToUpdate[content.UID] = changedProperties;
                        }
                        (changedProperties as List<IProperty>).Add(property);
                    }
                    // Assigned whether or not it changed, as in CheckClassificationProperties; the
                    // dictionary is the only record of what changed.
                    property.IsPreloadProperty = newValue;
                }
            }
        }

        /// <summary>
        /// Collects the property values of the content whose meta property has exactly the given
        /// PropertyType, in the order PropertyValues yields them. The result is a new list, empty
        /// when nothing matches.
        /// </summary>
        public static IList<IProperty> FindProperties(IContent content, PropertyTypes propertyType)
        {
            IList<IProperty> result = new List<IProperty>();

            foreach (var metaProperty in content.PropertyValues())
            {
                if (metaProperty.MetaProperty.PropertyType.Equals(propertyType))
                {
                    result.Add(metaProperty);
                }
            }

            return result;
        }

        /// <summary>
        /// Asks the statically published data provider for content matching the classification and
        /// copies it into a new list. It returns an empty list when no manager has been
        /// constructed, when the provider returns null, or when the result is anything other than a
        /// DataProviderContentResult, so the result is never null.
        /// </summary>
        public static IEnumerable<IContent> ScanForContent(ICollectableClassification classification)
        {
            var result = new List<IContent>();

            if (DataProviderInstance != null)
            {
                var resultEnt = DataProviderInstance.GetContentObjects(classification);
                if (resultEnt != null && resultEnt is DataProviderContentResult)
                {
                    foreach (var ent in ((DataProviderContentResult)resultEnt).ResultList)
                    {
                        result.Add(ent);
                    }
                }
            }
            return result;
        }

        #region BasicClassification
        /// <summary>
        /// Like every getter in this class, this creates the instance on the first call, caches it
        /// in the field and returns the same instance afterwards. This getter and the two template
        /// getters below are all in the system list.
        /// </summary>
        public IOfflineAvailableDocumentClassification GetOfflineAvailableDocumentClassification()
        {
            if (m_offlineAvailableDocClassification == null)
            {
                m_offlineAvailableDocClassification = new OfflineAvailableDocumentClassification();
            }
            return m_offlineAvailableDocClassification;
        }
        #endregion

        #region Template Classification
        public IChildItemTemplateClassification GetChildItemTemplateClassification()
        {
            if (m_childItemTemplateClassification == null)
            {
                m_childItemTemplateClassification = new ChildItemTemplateClassification();
            }
            return m_childItemTemplateClassification;
        }

        public IChildAreaTemplateClassification GetChildAreaTemplateClassification()
        {
            if (m_childAreaTemplateClassification == null)
            {
                m_childAreaTemplateClassification = new ChildAreaTemplateClassification();
            }
            return m_childAreaTemplateClassification;
        }
        #endregion

        #region Methods    
        /// <summary>
        /// Virtual getters such as this one let a subclass supply a different instance. Because
        /// GetSystemClassifications calls the getter, that substitute is the one RegisterContent,
        /// the preload checks and Reset use.
        /// </summary>
        public virtual IGeoClassification GetGeoClassification()
        {
            if (m_geo == null)
            {
                m_geo = new GeoClassification();
            }
            return m_geo;
        }

        public IStatusColorClassification GetStatusColorClassification()
        {
            if (m_statusColor == null)
            {
                m_statusColor = new StatusColorClassification();
            }
            return m_statusColor;
        }

        /// <summary>
        /// The content argument is ignored; every caller gets the single cached status-color
        /// instance.
        /// </summary>
        public IStatusColorClassification GetStatusColorClassification(CYVIVEX.WinX.Library.Interfaces.IWinXContent content)
        {
            return GetStatusColorClassification();
        }

        public IFileDocumentClassification GetFileDocumentClassification()
        {
            if (m_fileDocument == null)
            {
                m_fileDocument = new FileDocumentClassification();
            }
            return m_fileDocument;
        }

        public IRedLinedFileDocumentClassification GetRedLinedFileDocumentClassification()
        {
            if (m_redLinedFileDocument == null)
            {
                m_redLinedFileDocument = new RedLinedFileDocumentClassification();
            }
            return m_redLinedFileDocument;
        }

        public IUrlDocumentClassification GetUrlDocumentClassification()
        {
            if (m_urlDoc == null)
            {
                m_urlDoc = new UrlDocumentClassification();
            }
            return m_urlDoc;
        }

        public IPopUpFIleDocumentClassification GetPopUpFIleDocumentClassification()
        {
            if (m_popupFile == null)
            {
                m_popupFile = new PopUpFileDocumentClassification();
            }
            return m_popupFile;
        }

        public IEditableDocumentClassification GetEditableDocumentClassification()
        {
            if (m_editableFile == null)
            {
                m_editableFile = new EditableDocumentClassification();
            }
            return m_editableFile;
        }

        public IThumbnailedFileClassification GetThumbnailedFileClassification()
        {
            if (m_thumbnail == null)
            {
                m_thumbnail = new ThumbnailedFileClassification();
            }
            return m_thumbnail;
        }
        public IOpticalCodeScanQueryClassification GetOpticalCodeScanQueryClassification()
        {
            if (m_ocScanQuery == null)
            {
                m_ocScanQuery = new OpticalCodeScanQueryClassification();
            }
            return m_ocScanQuery;
        }
        public IObjectWithOpticalCodeClassification GetObjectWithOpticalCodeClassification()
        {
            if (m_oOpticalCode == null)
            {
                m_oOpticalCode = new ObjectWithOpticalCodeClassification();
            }
            return m_oOpticalCode;
        }
        public IRFIDCodeScanQueryClassification GetRFIDCodeScanQueryClassification()
        {
            if (m_rfidCodeScanQuery == null)
            {
                m_rfidCodeScanQuery = new RFIDCodeScanQueryClassification();
            }
            return m_rfidCodeScanQuery;
        }
        public IObjectWithRFIDCodeClassification GetObjectWithRFIDCodeClassification()
        {
            if (m_rfidCode == null)
            {
                m_rfidCode = new ObjectWithRFIDCodeClassification();
            }
            return m_rfidCode;
        }
        public IQueryClassification GetQueryClassification()
        {
            if (m_query == null)
            {
                m_query = new QueryClassification();
            }
            return m_query;
        }

        public IMapItemClassification GetMapItemClassification()
        {
            if (m_mapItem == null)
            {
                m_mapItem = new MapItemClassification();
            }
            return m_mapItem;
        }
        public IMapLayerClassification GetMapLayerClassification()
        {
            if (m_mapLayer == null)
            {
                m_mapLayer = new MapLayerClassification();
            }
            return m_mapLayer;
        }

        public IMapLayerWithImageClassification GetMapLayerWithImageClassification()
        {
            if (m_mapLayerWithImage == null)
            {
                m_mapLayerWithImage = new MapLayerWithImageClassification();
            }
            return m_mapLayerWithImage;
        }

        public virtual ISortedItemClassification GetSortedItemClassification()
        {
            if (m_sortedItem == null)
            {
                m_sortedItem = new SortedItemClassification();
            }
            return m_sortedItem;
        }

        public CYVIVEX.MRO.Classification.ITaskClassification GetTaskClassification()
        {
            if (m_taskClassification == null)
            {
                // The default task classification is a CompatibleTaskClassification. This is the
                // instance in the system list and the fallback of GetTaskClassification(content).
                m_taskClassification = new CYVIVEX.MRO.Classification.CompatibleTaskClassification();
            }
            return m_taskClassification;
        }

        /// <summary>
        /// Picks the most specific task classification the content fulfils, testing in a fixed
        /// priority order: progress reporting, measurement, inspection, then check. The first match
        /// wins, so content fulfilling both measurement and check gets the measurement
        /// classification. Null content, or content fulfilling none of them, gets the default task
        /// classification. The inspection and check instances are created here on demand even
        /// though they are not in the system list.
        /// </summary>
        public CYVIVEX.MRO.Classification.ITaskClassification GetTaskClassification(IContent content)
        {
            if (content != null)
            {
                if (GetProgressReportingClassification().FullfilledBy(content))
                {
                    return GetProgressReportingClassification();
                }
                if (GetMeasurementTaskClassification().FullfilledBy(content))
                {
                    return GetMeasurementTaskClassification();
                }
                if (GetInspectionTaskClassification().FullfilledBy(content))
                {
                    return GetInspectionTaskClassification();
                }
                if (GetCheckTaskClassification().FullfilledBy(content))
                {
                    return GetCheckTaskClassification();
                }
            }
            return GetTaskClassification();
        }

        public CYVIVEX.MRO.Classification.IInspectionTaskClassification GetInspectionTaskClassification()
        {
            if (m_inspectionTaskClassification == null)
            {
                m_inspectionTaskClassification = new CYVIVEX.MRO.Classification.InspectionTaskClassification();
            }
            return m_inspectionTaskClassification;
        }

        public CYVIVEX.MRO.Classification.ICheckTaskClassification GetCheckTaskClassification()
        {
            if (m_checkTaskClassification == null)
            {
                m_checkTaskClassification = new CYVIVEX.MRO.Classification.CheckTaskClassification();
            }
            return m_checkTaskClassification;
        }

        public CYVIVEX.MRO.Classification.IOptionalTaskClassification GetOptionalTaskClassification()
        {
            if (m_optionalTaskClassification == null)
            {
                m_optionalTaskClassification = new CYVIVEX.MRO.Classification.OptionalTaskClassification();
            }
            return m_optionalTaskClassification;
        }

        /// <summary>
        /// Returns the work-package classification when the content fulfils it, otherwise the
        /// general task-owner classification. Unlike the task overload, this has no null check, so
        /// a null content is passed straight to FullfilledBy.
        /// </summary>
        public CYVIVEX.MRO.Classification.ITaskOwnerClassification GetTaskOwnerClassification(IContent content)
        {
            if (GetWorkPackageClassification().FullfilledBy(content))
            {
                return GetWorkPackageClassification();
            }
            return GetTaskOwnerClassification();
        }

        public CYVIVEX.MRO.Classification.ITaskOwnerClassification GetTaskOwnerClassification()
        {
            if (m_taskOwnerClassification == null)
            {
                m_taskOwnerClassification = new CYVIVEX.MRO.Classification.TaskOwnerClassification();
            }
            return m_taskOwnerClassification;
        }
        public virtual CYVIVEX.MRO.Classification.IWorkPackageClassification GetWorkPackageClassification()
        {
            if (m_workPackageClassification == null)
            {
                m_workPackageClassification = new CYVIVEX.MRO.Classification.WorkPackageClassification();
            }
            return m_workPackageClassification;
        }
        public virtual CYVIVEX.MRO.Classification.IMeasurementTaskClassification GetMeasurementTaskClassification()
        {
            if (m_measurementTask == null)
            {
                m_measurementTask = new CYVIVEX.MRO.Classification.MeasurementTaskClassification();
            }
            return m_measurementTask;
        }

        public virtual CYVIVEX.MRO.Classification.IProjectClassification GetProjectClassification()
        {
            if (m_projectClassification == null)
            {
                m_projectClassification = new CYVIVEX.MRO.Classification.ProjectClassification();
            }
            return m_projectClassification;
        }

        public virtual CYVIVEX.MRO.Classification.IProjectInfoClassification GetProjectInfoClassification()
        {
            if (m_projectInfoClassification == null)
            {
                m_projectInfoClassification = new CYVIVEX.MRO.Classification.ProjectInfoClassification();
            }
            return m_projectInfoClassification;
        }

        public virtual CYVIVEX.MRO.Classification.IKeyValueClassification GetKeyValueClassification()
        {
            if (m_keyValueClassification == null)
            {
                m_keyValueClassification = new CYVIVEX.MRO.Classification.KeyValueClassification();
            }
            return m_keyValueClassification;
        }

        public virtual CYVIVEX.MRO.Classification.IValueSeriesClassification GetValueSeriesClassification()
        {
            if (m_valueSeriesClassification == null)
            {
                m_valueSeriesClassification = new CYVIVEX.MRO.Classification.ValueSeriesClassification();
            }
            return m_valueSeriesClassification;
        }

        public CYVIVEX.MRO.Classification.IProgressReportingClassification GetProgressReportingClassification()
        {
            if (m_progressReporting == null)
            {
                m_progressReporting = new CYVIVEX.MRO.Classification.ProgressReportingClassification();
            }
            return m_progressReporting;
        }

        /// <summary>
        /// Not in the system list, so this classification plays no part in registration, preload
        /// flags or Reset. The same holds for the project-info, key-value, value-series,
        /// property-wizard, remain-at-creation, object-container, preload-children, map-overlay,
        /// live-value, show-properties, show-documents, icon and object-with-icon getters.
        /// </summary>
        public INamedObjectClassification GetNamedObjectClassification()
        {
            if (m_name == null)
            {
                m_name = new NamedObjectClassification();
            }
            return m_name;
        }
        public virtual IChildInformationProviderClassification GetChildInformationProviderClassification()
        {
            if (m_documentowner == null)
            {
                m_documentowner = new ChildInformationProviderClassification();
            }
            return m_documentowner;
        }

        public IThumbnailedDocumentClassification GetThumbnailedDocumentClassification()
        {
            if (m_thumbnaileddocument == null)
            {
                m_thumbnaileddocument = new ThumbnailedDocumentClassification();
            }
            return m_thumbnaileddocument;
        }
        public virtual IDocumentClassification GetDocumentClassification()
        {
            if (m_document == null)
            {
                m_document = new DocumentClassification();
            }
            return m_document;
        }
        public ITextDocumentClassification GetTextDocumentClassification()
        {
            if (m_textdocument == null)
            {
                m_textdocument = new TextDocumentClassification();
            }
            return m_textdocument;
        }

        public virtual IPOIGroupClassification GetPOIGroupClassification()
        {
            if (m_poiGroup == null)
            {
                m_poiGroup = new POIGroupClassification();
            }
            return m_poiGroup;
        }
        public virtual IPOIGroupItemClassification GetPOIGroupItemClassification()
        {
            if (m_poiGroupItem == null)
            {
                m_poiGroupItem = new POIGroupItemClassification();
            }
            return m_poiGroupItem;
        }

        public virtual IAlternativeViewClassification GetAlternativeViewClassification()
        {
            if (m_alternativeViewClassification == null)
            {
                m_alternativeViewClassification = new AlternativeViewClassification();
            }
            return m_alternativeViewClassification;
        }
        public IHasAlternativeChildClassification GetHasAlternativeChildClassification()
        {
            if (m_hasAltChildClassification == null)
            {
                m_hasAltChildClassification = new HasAlternativeChildClassification();
            }
            return m_hasAltChildClassification;
        }

        public IPropertyWizardClassification GetPropertyWizardClassification()
        {
            if (m_propertyWizardClassification == null)
            {
                m_propertyWizardClassification = new PropertyWizardClassification();
            }
            return m_propertyWizardClassification;
        }        
        
        public IRemainAtCreationClassification GetRemainAtCreationClassification()
        {
            if (m_remainAtCreationClassification == null)
            {
                m_remainAtCreationClassification = new RemainAtCreationClassification();
            }
            return m_remainAtCreationClassification;
        }        
        
        public IObjectContainerClassification GetObjectContainerClassification()
        {
            if (m_objectContainerClassification == null)
            {
                m_objectContainerClassification = new ObjectContainerClassification();
            }
            return m_objectContainerClassification;
        }

        public IPreloadChildrenClassification GetPreloadChildrenClassification()
        {
            if (m_preloadChildrenClassification == null)
            {
                m_preloadChildrenClassification = new PreloadChildrenClassification();
            }
            return m_preloadChildrenClassification;
        }
        
        /// <summary>
        /// Creates the BuildingClassification shown with this manager. Because it is collectable,
        /// it receives the UIDs that RegisterContent passes for matching content.
        /// </summary>
        public virtual IBuildingClassification GetBuildingClassification()
        {
            if (m_building == null)
            {
                m_building = new BuildingClassification();
            }
            return m_building;
        }
        public virtual IBuildingLevelClassification GetBuildingLevelClassification()
        {
            if (m_buildingLevl == null)
            {
                m_buildingLevl = new BuildingLevelClassification();
            }
            return m_buildingLevl;
        }
        
        public IMapOverlayClassification GetMapOverlayClassification()
        {
            if (m_mapOverlay == null)
            {
                m_mapOverlay = new MapOverlayClassification();
            }
            return m_mapOverlay;
        }
        public virtual IGeographyClassification GetGeographyClassification()
        {
            if (m_geography == null)
            {
                m_geography = new GeographyClassification();
            }
            return m_geography;
        }
        public virtual ILineClassification GetLineClassification()
        {
            if (m_line == null)
            {
                m_line = new LineClassification();
            }
            return m_line;
        }
        public virtual IPolygonClassification GetPolygonClassification()
        {
            if (m_polygon == null)
            {
                m_polygon = new PolygonClassification();
            }
            return m_polygon;
        }
        public virtual IOCRInventoryClassification GetOCRInventoryClassification()
        {
            if (m_ocrInventory == null)
            {
                m_ocrInventory = new OCRInventoryClassification();
            }
            return m_ocrInventory;
        }
        public virtual IInventoryCollectorClassification GetInventoryCollectorClassification()
        {
            if (m_inventoryCollector == null)
            {
                m_inventoryCollector = new InventoryCollectorClassification();
            }
            return m_inventoryCollector;
        }
        public ILiveValueClassification GetLiveValueClassification()
        {
            if (m_liveValue == null)
            {
                m_liveValue = new LiveValueClassification();
            }
            return m_liveValue;
        }
        public IObjectWithOCRTextClassification GetObjectWithOCRTextClassification()
        {
            if (m_objectWithOCRText == null)
            {
                m_objectWithOCRText = new ObjectWithOCRTextClassification();
            }
            return m_objectWithOCRText;
        }
        public IUnlockGroupByScanClassification GetUnlockGroupByScanClassification()
        {
            if (m_unlockGroupByScanClassification == null)
            {
                m_unlockGroupByScanClassification = new UnlockGroupByScanClassification();
            }
            return m_unlockGroupByScanClassification;
        }
        public IUnlockByScanClassification GetUnlockByScanClassification()
        {
            if (m_unlockByScanClassification == null)
            {
                m_unlockByScanClassification = new UnlockByScanClassification();
            }
            return m_unlockByScanClassification;
        }

        public IShowPropertiesClassification GetShowPropertiesClassification()
        {
            if (m_showPropertiesClassification == null)
            {
                m_showPropertiesClassification = new ShowPropertiesClassification();
            }
            return m_showPropertiesClassification;
        }

        public IShowDocumentsClassification GetShowDocumentsClassification()
        {
            if (m_showDocumentsClassification == null)
            {
                m_showDocumentsClassification = new ShowDocumentsClassification();
            }
            return m_showDocumentsClassification;
        }

        public IIconClassification GetIconClassification()
        {
            if (m_iconClassification == null)
            {
                m_iconClassification = new IconClassification();
            }
            return m_iconClassification;
        }

        public IObjectWithIconClassification GetObjectWithIconClassification()
        {
            if (m_objectWithIconClassification == null)
            {
                m_objectWithIconClassification = new ObjectWithIconClassification();
            }
            return m_objectWithIconClassification;
        }
      
        #endregion

        #region Local Methods 
        /// <summary>
        /// Returns a new list holding only the contents the classification fulfils, in their
        /// original order, and leaves the input list unchanged. A null classification returns the
        /// input list object itself rather than a copy, and a null list returns null. For example,
        /// contents A, B, C where only B matches give a new list [B].
        /// </summary>
        public static IList<IWinXContent> Filter(IList<IWinXContent> contentList, IClassification classificationToFullfill)
        {
            if (classificationToFullfill == null) return contentList;
            if (contentList != null)
            {
                IList<IWinXContent> filteredContentList = new List<IWinXContent>(contentList);
                filteredContentList = filteredContentList.Where(x => classificationToFullfill.FullfilledBy(x)).ToList();
                return filteredContentList;
            }
            return null;
        }
        /// <summary>
        /// Applies each classification in turn to the previous result, so a content survives only
        /// if it fulfils all of them. For example, [A, B, C] where the first keeps A and B and the
        /// second keeps B ends as [B]. An empty array returns a copy of the list, a null entry
        /// leaves the current list unchanged, and a null array returns the input list itself.
        /// </summary>
        public static IList<IWinXContent> Filter(IList<IWinXContent> contentList, IClassification[] classificationsToFullfill)
        {
            if (classificationsToFullfill == null) return contentList;
            if (contentList != null)
            {
                IList<IWinXContent> filteredContentList = new List<IWinXContent>(contentList);
                foreach (IClassification classificationToFullfill in classificationsToFullfill)
                {
                    filteredContentList = Filter(filteredContentList, classificationToFullfill);
                }
                return filteredContentList;
            }
            return null;
        }
        #endregion

        #region IClassificationManager Members

        /// <summary>
        /// Forwards Reset to every classification in the system list. The cached instances are kept
        /// rather than recreated, and classifications outside that list are not reset.
        /// </summary>
        public virtual void Reset()
        {
            foreach (var item in GetSystemClassifications())
            {
                item.Reset();
            }
        }

        #endregion
    }
}
