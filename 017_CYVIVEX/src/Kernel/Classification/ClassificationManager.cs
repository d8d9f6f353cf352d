/*
 * Gives one content session a shared set of classification objects and applies them to content.
 * Each classification is built on first request with the session id and then kept and reused.
 * RegisterContent walks the list from GetSystemClassifications, passes each matching
 * classification's processors to the content and records the content with collectable
 * classifications. It then recomputes each property's preload flag as the OR of every system
 * classification's answer. MarkClassificationProperties repeats that recomputation and also
 * reports which flags changed, keyed by content UID, while the static Filter and FindProperties
 * helpers use no instance state.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

using CYVIVEX.MRO.Classification;
using System.Linq;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Every Get method follows one pattern: the backing field starts null, the first call builds
    /// the concrete classification with SessionId and stores it, and later calls return that same
    /// object, so each manager hands out one instance per classification. The getters marked
    /// virtual let a subclass supply its own classification. GetSystemClassifications and
    /// GetTaskClassification(content) call through those getters, so a substituted classification
    /// is also the one used for matching, registration and Reset.
    /// </summary>
    public class ClassificationManager : IClassificationManager
    {
        /// <summary>
        /// The provider passed to the constructor, possibly null; within this class only
        /// ScanForContent reads it, and with null that method returns an empty list.
        /// </summary>
        internal CYVIVEX.Library.Interfaces.IDataProvider DataProviderInstance { get; private set; }

        /// <summary>
        /// Set to this object by the constructor, so internal code can reach the manager typed as
        /// the interface.
        /// </summary>
        internal IClassificationManager ClassificationManagerInstance { get; private set; }


        /// <summary>
        /// Backing fields for the lazily built classifications; each stays null until its getter
        /// first runs and is never cleared afterwards, not even by Reset.
        /// </summary>
        private IGeoClassification m_geo;
        private IViewPointGeoClassification m_vpGeo;
        private IStatusColorClassification m_statusColor;
        private IStatusColorClassification m_statusColorForValueReporting;
        private IFileDocumentClassification m_fileDocument;
        private IRedLinedFileDocumentClassification m_redLinedFileDocument;
        private IPopUpFIleDocumentClassification m_popupFile;
        private IEditableDocumentClassification m_editableFile;
        private IThumbnailedFileClassification m_thumbnail;

        private IOfflineQueryClassification m_offlineQuery;
        private IOfflineTemplateQueryClassification m_offlineTemplateQuery;
        private ITemplatableDataClassification m_templatableData;
        
        private IQueryClassification m_query;
        private IFreeTextQueryClassification m_freeTextQuery;
        private IOpticalCodeScanQueryClassification m_ocScanQuery;
        private IObjectWithOpticalCodeClassification m_oOpticalCode;

        private IRFIDCodeScanQueryClassification m_rfidCodeScanQuery;
        private IObjectWithRFIDCodeClassification m_rfidCode;

        private IProximityBeaconClassification m_proxBeacon;

        private IMapItemClassification m_mapItem;
        private IMapLayerClassification m_mapLayer;
        private IMapLayerWithImageClassification m_mapLayerWithImage;
        private ISortedItemClassification m_sortedItem;

        private IMeasurementTaskClassification m_measurementTask;
        private IProgressReportingClassification m_progressReporting;
        private ISequentialTaskClassification m_sequentialTask;
        private IUrlDocumentClassification m_urlDoc;

        private INamedObjectClassification m_name;

        private IDocumentClassification m_document;
        private ITextDocumentClassification m_textdocument;
        private IThumbnailedDocumentClassification m_thumbnaileddocument;
        private IChildInformationProviderClassification m_documentowner;

        private IPOIGroupClassification m_poiGroup;
        private IPOIGroupItemClassification m_poiGroupItem;

        private IObjectWithOCRTextClassification m_objectWithOCRText;

        private IObjectWithLocationInfoClassification m_objectWithLocationDescr;

        private ITaskClassification m_taskClassification;
        private ITaskOwnerClassification m_taskOwnerClassification;
        private IWorkPackageClassification m_workPackageClassification;
        private IOptionalTaskClassification m_optionalTaskClassification;

        private IInspectionTaskClassification m_inspectionTaskClassification;
        private ICheckTaskClassification m_checkTaskClassification;

        
        private IProjectClassification m_projectClassification;
        private IProjectInfoClassification m_projectInfoClassification;
        private IKeyValueClassification m_keyValueClassification;
        private IValueSeriesClassification m_valueSeriesClassification;

        private IUnlockGroupByScanClassification m_unlockGroupByScanClassification;
        private IUnlockByScanClassification m_unlockByScanClassification;

        private IShowPropertiesClassification m_showPropertiesClassification;
        private IShowDocumentsClassification m_showDocumentsClassification;

        private IAlternativeViewClassification m_alternativeViewClassification;
        private IHasAlternativeChildClassification m_hasAltChildClassification;
        private IChildAreaTemplateClassification m_childAreaTemplateClassification;
        private IChildItemTemplateClassification m_childItemTemplateClassification;
        private IOfflineAvailableDocumentClassification m_offlineAvailableDocClassification;

        private IPropertyWizardClassification m_propertyWizardClassification;
        private IRemainAtCreationClassification m_remainAtCreationClassification;
        private IObjectContainerClassification m_objectContainerClassification;
        private IIconClassification m_iconClassification;
        private IObjectWithIconClassification m_objectWithIconClassification;
        private IPreloadChildrenClassification m_preloadChildrenClassification;
        private IUpdateOnChildChangedClassification m_updateOnChildChangedClassification;

        private IHoloLensAnchorTransferBatchClassification m_holoLensAnchorStoreClassification;

        private IAnnotationsClassification m_annotationsClassification;
        private IHotSpotsClassification m_hotspotsClassification;

        
        private IHierarchyFilterableClassification m_hierarchyFilterableClassification;
        private IHierarchyFilterableFolderClassification m_hierarchyFilterableFolderClassification;
        private IPopupClassification m_popupClassification;

        private IARItemVisibilityClassification m_arItemVisibilityClassification;
        private IARMarkerClassification m_ARMarkerClassification;
        private IARMarkerQueryClassification m_ARMarkerQueryClassification;
        private IARContentTransformationClassification m_ARContentTransformationClassification;
        private IMapOverlayClassification m_mapOverlay;

        private IGeographyClassification m_geography;
        private ILineClassification m_line;
        private IPolygonClassification m_polygon;
        private IBuildingClassification m_building;
        private IBuildingLevelClassification m_buildingLevl;
        private IOCRInventoryClassification m_ocrInventory;
        private IInventoryCollectorClassification m_inventoryCollector;
        private ILiveValueClassification m_liveValue;

        /// <summary>
        /// Only stores references; no classification is created here, so each one appears on its
        /// first request. SessionId is read from the provider once and kept, so a later change of
        /// the provider's session id reaches no classification, whether it was built before or
        /// after that change.
        /// </summary>
        public ClassificationManager(CYVIVEX.Library.Interfaces.IDataProvider dataProvider)
        {
            this.DataProviderInstance = dataProvider;
            this.ClassificationManagerInstance = this;

            // With a null provider the session id is null, and every classification is then
            // constructed with null.
            this.SessionId = dataProvider?.SessionId;

        }

        /// <summary>
        /// Fixed at construction; every lazy getter passes this value to the classification it
        /// builds, so all of them share one session id.
        /// </summary>
        public string SessionId
        {
            get;
            private set;
        }


        /// <summary>
        /// Builds a new array on every call, which forces creation of any listed classification not
        /// yet built. The array order is the order in which RegisterContent tests and applies
        /// classifications and in which Reset and the preload passes visit them. Getters left out
        /// of this array, such as inspection, check, key-value, live-value, named-object and
        /// map-overlay, are never matched by RegisterContent, never asked about preload properties
        /// and never reset here. An override can change the set or the order.
        /// </summary>
        protected virtual IClassification[] GetSystemClassifications()
        {
            return new IClassification[]{ this.GetGeoClassification(), 
                                        this.GetViewPointGeoClassification(),
                                        this.GetStatusColorClassification(),
                                        this.GetFileDocumentClassification(),
                                        this.GetRedLinedFileDocumentClassification(),
                                        this.GetEditableDocumentClassification(),
                                        this.GetThumbnailedFileClassification(),
                                        this.GetOfflineQueryClassification(),
                                        this.GetTemplatableDataClassification(),
                                        this.GetOfflineTemplateQueryClassification(),
                                        this.GetQueryClassification(),
                                        this.GetFreeTextQueryClassification(),
                                        this.GetOpticalCodeScanQueryClassification(),
                                        this.GetObjectWithOpticalCodeClassification(),
                                        this.GetRFIDCodeScanQueryClassification(),
                                        this.GetObjectWithRFIDCodeClassification(),
                                        this.GetTaskClassification(),
                                        this.GetTaskOwnerClassification(),
                                        this.GetWorkPackageClassification(),
                                        this.GetOptionalTaskClassification(),
                                        this.GetMapItemClassification(),
                                        this.GetMapLayerClassification(),
                                        this.GetMapLayerWithImageClassification(),
                                        this.GetMeasurementTaskClassification(),
                                        this.GetSequentialTaskClassification(),
                                        this.GetPopUpFIleDocumentClassification(),
                                        this.GetSortedItemClassification(),
                                        this.GetUrlDocumentClassification(),
                                        this.GetProgressReportingClassification(),
                                        this.GetDocumentClassification(),
                                        this.GetChildInformationProviderClassification(),
                                        this.GetThumbnailedDocumentClassification(),
                                        this.GetTextDocumentClassification(),
                                        this.GetPOIGroupClassification(),
                                        this.GetPOIGroupItemClassification(),
                                        this.GetBuildingClassification(),
                                        this.GetBuildingLevelClassification(),
                                        this.GetInventoryCollectorClassification(),
                                        this.GetOCRInventoryClassification(),
                                        this.GetObjectWithOCRTextClassification(),
                                        this.GetGeographyClassification(),
                                        this.GetLineClassification(),
                                        this.GetPolygonClassification(),
                                        this.GetUnlockByScanClassification(),
                                        this.GetUnlockGroupByScanClassification(),
                                        this.GetProjectClassification(),
                                        this.GetAlternativeViewClassification(),
                                        this.GetHasAlternativeChildClassification(),
                                        this.GetChildAreaTemplateClassification(),
                                        this.GetChildItemTemplateClassification(),
                                        this.GetOfflineAvailableDocumentClassification(),
                                        this.GetHoloLensAnchorStoreClassification(),

                                        this.GetProximityBeaconClassification(),

                                        this.GetAnnotationsClassification(),
                                        this.GetHotSpotsClassification(),
                                        this.GetIconClassification(),
                                        this.GetUpdateOnChildChangedClassification(),

                                        this.GetHierarchyFilterableClassification(),

                                        this.GetPopupClassification(),
                                        this.GetObjectWithLocationInfoClassification(),
                                        this.GetARItemVisibilityClassification(),
                                        this.GetARMarkerClassification(),
                                        this.GetARMarkerQueryClassification(),
                                        this.GetARContentTransformationClassification() };

        }

        /// <summary>
        /// Tests the content against each system classification in array order. For each one the
        /// content fulfils, that classification's processors for this content go to
        /// SetClassificationProcessors, so with several matches it is called once per match, in
        /// array order. A null content is ignored entirely, including the property pass.
        /// </summary>
        public virtual void RegisterContent(IWinXContent content, bool checkClassificationProperties=true)
        {
            if (content != null)
            {
                // A fresh array per call, so the batch overload rebuilds it for every item it
                // registers.
                IClassification[] systemClassifications = this.GetSystemClassifications();
                foreach (IClassification classification in systemClassifications)
                {
                    if (classification.FullfilledBy(content))
                    {
                        // ToArray materialises the processor sequence at this point, so the
                        // content receives a fixed array rather than a deferred query.
                        content.SetClassificationProcessors(classification.GetProcessors(content).ToArray());

                        // Only collectable classifications keep a registry of instances; any other
                        // match just sets processors.
                        if (classification is ICollectableClassification)
                        {
                            ((ICollectableClassification)classification).RegisterInstance(content);
                        }
                    }
                }

                // False skips the preload-flag pass, which lets the batch overload run that pass
                // once over all contents instead of once per item.
                if (checkClassificationProperties)
                {
                    CheckClassificationProperties(new IWinXContent[] { content });
                }
            }
        }

        /// <summary>
        /// Registers each item with the property pass turned off, then runs one property pass over
        /// the whole collection. The collection is enumerated twice, so a lazily produced sequence
        /// is evaluated twice, and a null collection makes the first foreach throw
        /// NullReferenceException. A null element is skipped during registration, but the property
        /// pass then reads RawProperties on every element.
        /// </summary>
        public virtual void RegisterContent(IEnumerable<IWinXContent> contents, bool checkClassificationProperties=true)
        {
            foreach(IWinXContent content in contents)
            {
                this.RegisterContent(content, checkClassificationProperties:false);
            }

            if (checkClassificationProperties)
            {
                this.CheckClassificationProperties(contents);
            }
        }

        /// <summary>
        /// Recomputes IsPreloadProperty for every raw property of every content: the flag becomes
        /// true when any system classification reports the property as a preload property for that
        /// content, and false otherwise, replacing any earlier value. Example: three
        /// classifications answering false, true, false give false|true|false = true; if all answer
        /// false, a property flagged true before is set back to false.
        /// </summary>
        private void CheckClassificationProperties(IEnumerable<IWinXContent> contents)
        {
            IClassification[] systemClassifications = GetSystemClassifications();

            foreach (IWinXContent content in contents)
            {
                //Check if this content has properties that are defined in the system classifications as classification specific properties
                if (content.RawProperties != null)
                {
                    // Reached only when RawProperties is not null; a content without raw
                    // properties gets no flags from this pass.
                    foreach (IProperty property in content.RawProperties)
                    {
                        // Starts at false rather than null, and each classification answers with a
                        // plain bool, so the OR never yields null and the stored value is true or
                        // false after this pass.
                        bool? isPreloadProperty = false;
                        // No early exit: every classification is asked even after one returned
                        // true, so the cost is one IsPreloadProperty call per classification per
                        // property.
                        foreach (IClassification classification in systemClassifications)
                        {
                            isPreloadProperty |= classification.IsPreloadProperty(property, content);
                        }

                        property.IsPreloadProperty = isPreloadProperty;
                    }
                }
            }
        }

        /// <summary>
        /// Same recomputation as CheckClassificationProperties, but it also reports which
        /// properties had their flag changed, so a caller can act on just those. Entries are keyed
        /// by content UID and hold only changed properties; a content with no changes gets no
        /// entry, and if nothing changed the dictionary is empty. RawProperties is read here
        /// without a null check, so every content passed in must have a non-null RawProperties.
        /// </summary>
        public void MarkClassificationProperties(IEnumerable<IWinXContent> contents, out IDictionary<Guid, IEnumerable<IProperty>> propertiesToUpdate)
        {
            propertiesToUpdate = new Dictionary<Guid, IEnumerable<IProperty>>();

            IClassification[] systemClassifications = GetSystemClassifications();

            foreach (IWinXContent content in contents)
            {
                IEnumerable<IProperty> updatedPropertiesForContent = null;

                // The dictionary starts empty, so this finds a list only when the same UID
                // appeared earlier in contents; both occurrences then append to one shared list.
                propertiesToUpdate.TryGetValue(content.UID, out updatedPropertiesForContent);

                //Check if this content has properties that are defined in the system classifications as classification specific properties
                foreach (IProperty property in content.RawProperties)
                {
                    // A plain bool here, so comparing it with the stored flag treats an unset flag
                    // as different from both true and false.
                    bool isPreloadProperty = false;
                    foreach (IClassification classification in systemClassifications)
                    {
                        isPreloadProperty |= classification.IsPreloadProperty(property, content);
                    }

                    // Example: a stored false with one classification now answering true gives
                    // true != false, so the property is listed; a stored null with all answering
                    // false gives null != false, so it is listed too and then set to false.
                    if (property.IsPreloadProperty != isPreloadProperty)
                    {
                        // The list is created and stored on the first change only, which keeps
                        // unchanged contents out of the dictionary. The cast to List below holds
                        // because every value put into this dictionary is a List created here.
                        if (updatedPropertiesForContent == null)
                        {
                            updatedPropertiesForContent = new List<IProperty>();
                            propertiesToUpdate[content.UID] = updatedPropertiesForContent;
                        }

                        ((List<IProperty>)updatedPropertiesForContent).Add(property);
                    }

                    // Written for every property, changed or not, so after the call each raw
                    // property holds the freshly computed value.
                    property.IsPreloadProperty = isPreloadProperty;
                }
            }
        }

        /// <summary>
        /// Needs no manager state: walks content.PropertyValues() in order and keeps the properties
        /// whose meta property has the requested type. Returns a new list, empty when nothing
        /// matches; the content and each property's MetaProperty must be non-null.
        /// </summary>
        public static IList<IProperty> FindProperties(IContent content, PropertyTypes propertyType)
        {
            IList<IProperty> properties = new List<IProperty>();

            foreach (IProperty property in content.PropertyValues())
            {
                if (property.MetaProperty.PropertyType.Equals(propertyType))
                {
                    properties.Add(property);
                }
            }

            return properties;
        }

        /// <summary>
        /// Asks the data provider for the content objects it associates with the classification and
        /// copies them into a new list. The result is never null: it is empty when the manager has
        /// no data provider or when the provider returns null.
        /// </summary>
        public IEnumerable<IContent> ScanForContent(ICollectableClassification classification)
        {
            List<IContent> contents = new List<IContent>();

            if (this.DataProviderInstance != null)
            {
                IList<IWinXContent> contentFound = this.DataProviderInstance.GetContentObjects(classification);
                if (contentFound != null)
                {
                    // Copying detaches the returned list from the provider's list, so later
                    // changes to that list do not show up in this result.
                    foreach (IContent content in contentFound)
                    {
                        contents.Add(content);
                    }
                }
            }

            return contents;
        }

        #region IClassificationManager Members

        /// <summary>
        /// Built lazily like every getter below; it is in the system list, while the folder variant
        /// that follows is not.
        /// </summary>
        public IHierarchyFilterableClassification GetHierarchyFilterableClassification()
        {
            if (this.m_hierarchyFilterableClassification == null)
            {
                this.m_hierarchyFilterableClassification = new HierarchyFilterableClassification(this.SessionId);
            }
           
                return this.m_hierarchyFilterableClassification; 
        }

        /// <summary>
        /// Outside GetSystemClassifications, so it takes no part in registration, preload checks or
        /// Reset; callers reach it only through this getter.
        /// </summary>
        public IHierarchyFilterableFolderClassification GetHierarchyFilterableFolderClassification()
        {
            if (this.m_hierarchyFilterableFolderClassification == null)
            {
                this.m_hierarchyFilterableFolderClassification = new HierarchyFilterableFolderClassification(this.SessionId);
            }

            return this.m_hierarchyFilterableFolderClassification;
        }

        public IOfflineAvailableDocumentClassification GetOfflineAvailableDocumentClassification()
        {
            if (this.m_offlineAvailableDocClassification == null)
            {
                this.m_offlineAvailableDocClassification = new OfflineAvailableDocumentClassification(this.SessionId);
            }
            
                return this.m_offlineAvailableDocClassification; 
        }

        /// <summary>
        /// Both child template classifications are in the system list, so contents matching them
        /// get their processors during RegisterContent.
        /// </summary>
        public IChildItemTemplateClassification GetChildItemTemplateClassification()
        {
            if (m_childItemTemplateClassification == null)
            {
                m_childItemTemplateClassification = new ChildItemTemplateClassification(this.SessionId);
            }
            
                return m_childItemTemplateClassification; 
        }

        public IChildAreaTemplateClassification GetChildAreaTemplateClassification()
        {
            if (m_childAreaTemplateClassification == null)
            {
                m_childAreaTemplateClassification = new ChildAreaTemplateClassification(this.SessionId);
            }
            return m_childAreaTemplateClassification;
        }

        /// <summary>
        /// Virtual and called from GetSystemClassifications, so an override changes which geo
        /// classification RegisterContent applies and Reset resets; the base version caches its
        /// instance like the others.
        /// </summary>
        public virtual IGeoClassification GetGeoClassification()
        {
            if (this.m_geo == null)
            {
                this.m_geo = new GeoClassification(this.SessionId);
            }
            return m_geo;
        }

        public IViewPointGeoClassification GetViewPointGeoClassification()
        {
            // Compact form of the same lazy pattern: ?? keeps an existing instance and the
            // assignment stores a newly built one, so repeated calls return one object.
            return m_vpGeo = m_vpGeo ?? new ViewPointGeoClassification(this.SessionId);
        }

        public IStatusColorClassification GetStatusColorClassification()
        {
            if (this.m_statusColor == null)
            {
                this.m_statusColor = new StatusColorClassification(this.SessionId);
            }
            return this.m_statusColor;
        }

        /// <summary>
        /// The content is not inspected; it returns exactly what the parameterless overload
        /// returns, the one shared status colour classification.
        /// </summary>
        public IStatusColorClassification GetStatusColorClassification(IWinXContent content)
        {
            return this.GetStatusColorClassification();
        }
        public IFileDocumentClassification GetFileDocumentClassification()
        {
            if (this.m_fileDocument == null)
            {
                this.m_fileDocument = new FileDocumentClassification(this.SessionId);
            }
            return this.m_fileDocument;
        }

        public IRedLinedFileDocumentClassification GetRedLinedFileDocumentClassification()
        {
            if (this.m_redLinedFileDocument == null)
            {
                this.m_redLinedFileDocument = new RedLinedFileDocumentClassification(this.SessionId);
            }
            return this.m_redLinedFileDocument;
        }

        public IUrlDocumentClassification GetUrlDocumentClassification()
        {
            if (this.m_urlDoc == null)
            {
                this.m_urlDoc = new UrlDocumentClassification(this.SessionId);
            }
            return this.m_urlDoc;
        }

        public IPopUpFIleDocumentClassification GetPopUpFIleDocumentClassification()
        {
            if (this.m_popupFile == null)
            {
                this.m_popupFile = new PopUpFileDocumentClassification(this.SessionId);
            }
            return this.m_popupFile;
        }

        public IEditableDocumentClassification GetEditableDocumentClassification()
        {
            if (this.m_editableFile == null)
            {
                this.m_editableFile = new EditableDocumentClassification(this.SessionId);
            }
            return this.m_editableFile;
        }

        public IThumbnailedFileClassification GetThumbnailedFileClassification()
        {
            if (this.m_thumbnail == null)
            {
                this.m_thumbnail = new ThumbnailedFileClassification(this.SessionId);
            }
            return this.m_thumbnail;
        }

        public IOpticalCodeScanQueryClassification GetOpticalCodeScanQueryClassification()
        {
            if (this.m_ocScanQuery == null)
            {
                this.m_ocScanQuery = new OpticalCodeScanQueryClassification(this.SessionId);
            }
            return this.m_ocScanQuery;
        }

        public IObjectWithOpticalCodeClassification GetObjectWithOpticalCodeClassification()
        {
            if (this.m_oOpticalCode == null)
            {
                this.m_oOpticalCode = new ObjectWithOpticalCodeClassification(this.SessionId);
            }
            return this.m_oOpticalCode;
        }





        public IRFIDCodeScanQueryClassification GetRFIDCodeScanQueryClassification()
        {
            if (this.m_rfidCodeScanQuery == null)
            {
                this.m_rfidCodeScanQuery = new RFIDCodeScanQueryClassification(this.SessionId);
            }
            return this.m_rfidCodeScanQuery;
        }

        public IObjectWithRFIDCodeClassification GetObjectWithRFIDCodeClassification()
        {
            if (this.m_rfidCode == null)
            {
                this.m_rfidCode = new ObjectWithRFIDCodeClassification(this.SessionId);
            }
            return this.m_rfidCode;
        }

        public IOfflineQueryClassification GetOfflineQueryClassification()
        {
            if (this.m_offlineQuery == null)
            {
                this.m_offlineQuery = new OfflineQueryClassification(this.SessionId);
            }
            return this.m_offlineQuery;
        }

        public IOfflineTemplateQueryClassification GetOfflineTemplateQueryClassification()
        {
            if (this.m_offlineTemplateQuery == null)
            {
                this.m_offlineTemplateQuery = new OfflineTemplateQueryClassification(this.SessionId);
            }
            return this.m_offlineTemplateQuery;
        }

        public ITemplatableDataClassification GetTemplatableDataClassification()
        {
            if (this.m_templatableData == null)
            {
                this.m_templatableData = new TemplatableDataClassification(this.SessionId);
            }
            return this.m_templatableData;
        }

        
        public IQueryClassification GetQueryClassification()
        {
            if (this.m_query == null)
            {
                this.m_query = new QueryClassification(this.SessionId);
            }
            return this.m_query;
        }

        public IFreeTextQueryClassification GetFreeTextQueryClassification()
        {
            if (this.m_freeTextQuery == null)
            {
                this.m_freeTextQuery = new FreeTextQueryClassification(this.SessionId);
            }
            return this.m_freeTextQuery;
        }

        public IMapItemClassification GetMapItemClassification()
        {
            if (this.m_mapItem == null)
            {
                this.m_mapItem = new MapItemClassification(this.SessionId);
            }
            return this.m_mapItem;
        }

        public IMapLayerClassification GetMapLayerClassification()
        {
            if (this.m_mapLayer == null)
            {
                this.m_mapLayer = new MapLayerClassification(this.SessionId);
            }
            return this.m_mapLayer;
        }

        public IMapLayerWithImageClassification GetMapLayerWithImageClassification()
        {
            if (this.m_mapLayerWithImage == null)
            {
                this.m_mapLayerWithImage = new MapLayerWithImageClassification(this.SessionId);
            }
            return this.m_mapLayerWithImage;
        }

        /// <summary>
        /// Virtual and in the system list, so an override is what registration, preload checks and
        /// Reset use for sorted items.
        /// </summary>
        public virtual ISortedItemClassification GetSortedItemClassification()
        {
            if (this.m_sortedItem == null)
            {
                this.m_sortedItem = new SortedItemClassification(this.SessionId);
            }
            return this.m_sortedItem;
        }

        /// <summary>
        /// The generic task classification is a CompatibleTaskClassification; it is in the system
        /// list and is the fallback of GetTaskClassification(content).
        /// </summary>
        public ITaskClassification GetTaskClassification()
        {
            if (this.m_taskClassification == null)
            {
                this.m_taskClassification = new CompatibleTaskClassification(this.SessionId);
            }

            return this.m_taskClassification;
        }

        /// <summary>
        /// Picks the most specific task classification the content fulfils, testing in a fixed
        /// priority order: progress reporting, measurement, inspection, then check; the first match
        /// wins. Example: content fulfilling both measurement and check gets the measurement
        /// classification. A null content, or one matching none of the four, gets the generic task
        /// classification. Each test builds its classification on first use, and the virtual
        /// measurement getter lets a subclass change that step.
        /// </summary>
        public ITaskClassification GetTaskClassification(IWinXContent content)
        {
            if (content != null)
            {
                if (this.GetProgressReportingClassification().FullfilledBy(content))
                {
                    return this.GetProgressReportingClassification();
                }
                
                if (this.GetMeasurementTaskClassification().FullfilledBy(content))
                {
                    return this.GetMeasurementTaskClassification();
                }

                if (this.GetInspectionTaskClassification().FullfilledBy(content))
                {
                    return this.GetInspectionTaskClassification();
                }

                if (this.GetCheckTaskClassification().FullfilledBy(content))
                {
                    return this.GetCheckTaskClassification();
                }
            }

            return GetTaskClassification();
        }

        /// <summary>
        /// Reached through GetTaskClassification(content) but outside the system list, so
        /// RegisterContent never applies it directly and Reset does not reset it.
        /// </summary>
        public IInspectionTaskClassification GetInspectionTaskClassification()
        {
            if (this.m_inspectionTaskClassification == null)
            {
                this.m_inspectionTaskClassification = new InspectionTaskClassification(this.SessionId);
            }

            return this.m_inspectionTaskClassification;
        }

        /// <summary>
        /// The last specific candidate in GetTaskClassification(content); like the inspection
        /// classification it is outside the system list.
        /// </summary>
        public ICheckTaskClassification GetCheckTaskClassification()
        {
            if (this.m_checkTaskClassification == null)
            {
                this.m_checkTaskClassification = new CheckTaskClassification(this.SessionId);
            }

            return this.m_checkTaskClassification;
        }
        public IOptionalTaskClassification GetOptionalTaskClassification()
        {
            if (this.m_optionalTaskClassification == null)
            {
                this.m_optionalTaskClassification = new OptionalTaskClassification(this.SessionId);
            }

            return this.m_optionalTaskClassification;
        }

        /// <summary>
        /// Returns the work package classification when the content fulfils it, otherwise the
        /// generic task owner classification. The content goes to FullfilledBy without a null
        /// check, so how a null content is handled depends on the work package classification.
        /// </summary>
        public ITaskOwnerClassification GetTaskOwnerClassification(IWinXContent content)
        {
            if (this.GetWorkPackageClassification().FullfilledBy(content))
            {
                return this.GetWorkPackageClassification();
            }
            else
            {
                return this.GetTaskOwnerClassification();
            }
        }

        public ITaskOwnerClassification GetTaskOwnerClassification()
        {
            if (this.m_taskOwnerClassification == null)
            {
                this.m_taskOwnerClassification = new TaskOwnerClassification(this.SessionId);
            }

            return this.m_taskOwnerClassification;
        }

        /// <summary>
        /// Virtual and consulted by GetTaskOwnerClassification(content), so an override also
        /// changes which contents count as work packages there, besides its place in the system
        /// list.
        /// </summary>
        public virtual IWorkPackageClassification GetWorkPackageClassification()
        {
            if (this.m_workPackageClassification == null)
            {
                this.m_workPackageClassification = new WorkPackageClassification(this.SessionId);
            }

            return this.m_workPackageClassification;
        }

        public virtual IMeasurementTaskClassification GetMeasurementTaskClassification()
        {
            if (this.m_measurementTask == null)
            {
                this.m_measurementTask = new MeasurementTaskClassification(this.SessionId);
            }
            return this.m_measurementTask;
        }

        /// <summary>
        /// Virtual and in the system list; the project info getter below is virtual too but outside
        /// that list.
        /// </summary>
        public virtual IProjectClassification GetProjectClassification()
        {
            if (this.m_projectClassification == null)
            {
                this.m_projectClassification = new ProjectClassification(this.SessionId);
            }

            return this.m_projectClassification;
        }

        public virtual IProjectInfoClassification GetProjectInfoClassification()
        {
            if (this.m_projectInfoClassification == null)
            {
                this.m_projectInfoClassification = new ProjectInfoClassification(this.SessionId);
            }

            return this.m_projectInfoClassification;
        }

        /// <summary>
        /// The key-value and value series classifications are reachable only through their getters;
        /// neither is in the system list, so Reset leaves them alone.
        /// </summary>
        public virtual IKeyValueClassification GetKeyValueClassification()
        {
            if (this.m_keyValueClassification == null)
            {
                this.m_keyValueClassification = new KeyValueClassification(this.SessionId);
            }

            return this.m_keyValueClassification;
        }

        public virtual IValueSeriesClassification GetValueSeriesClassification()
        {
            if (this.m_valueSeriesClassification == null)
            {
                this.m_valueSeriesClassification = new ValueSeriesClassification(this.SessionId);
            }

            return this.m_valueSeriesClassification;
        }

        public IProgressReportingClassification GetProgressReportingClassification()
        {
            if (this.m_progressReporting == null)
            {
                this.m_progressReporting = new ProgressReportingClassification(this.SessionId);
            }
            return this.m_progressReporting;
        }

        public ISequentialTaskClassification GetSequentialTaskClassification()
        {
            return m_sequentialTask = m_sequentialTask ?? new SequentialTaskClassification(this.SessionId);
        }

        /// <summary>
        /// Not in the system list, so named-object matching never happens during RegisterContent.
        /// </summary>
        public INamedObjectClassification GetNamedObjectClassification()
        {
            if (this.m_name == null)
            {
                this.m_name = new NamedObjectClassification(this.SessionId);
            }
            return this.m_name;
        }

        /// <summary>
        /// The child information provider, document and POI group getters are virtual and listed in
        /// GetSystemClassifications, so overrides take part in registration and Reset.
        /// </summary>
        public virtual IChildInformationProviderClassification GetChildInformationProviderClassification()
        {
            if (this.m_documentowner == null )
            {
                this.m_documentowner = new ChildInformationProviderClassification(this.SessionId);
            }
            return this.m_documentowner;
        }
        public IThumbnailedDocumentClassification GetThumbnailedDocumentClassification()
        {
            if (this.m_thumbnaileddocument == null)
            {
                this.m_thumbnaileddocument = new ThumbnailedDocumentClassification(this.SessionId);
            }
            return this.m_thumbnaileddocument;
        }
        public virtual IDocumentClassification GetDocumentClassification()
        {
            if (this.m_document == null)
            {
                this.m_document = new DocumentClassification(this.SessionId);
            }
            return this.m_document;
        }

        public ITextDocumentClassification GetTextDocumentClassification()
        {
            if (this.m_textdocument == null)
            {
                this.m_textdocument = new TextDocumentClassification(this.SessionId);
            }
            return this.m_textdocument;
        }

        public virtual IPOIGroupClassification GetPOIGroupClassification()
        {
            if (this.m_poiGroup == null)
            {
                this.m_poiGroup = new POIGroupClassification(this.SessionId);
            }
            return this.m_poiGroup;
        }

        public virtual IPOIGroupItemClassification GetPOIGroupItemClassification()
        {
            if (this.m_poiGroupItem == null)
            {
                this.m_poiGroupItem = new POIGroupItemClassification(this.SessionId);
            }
            return this.m_poiGroupItem;
        }

        public virtual IAlternativeViewClassification GetAlternativeViewClassification()
        {
            if (this.m_alternativeViewClassification == null)
            {
                this.m_alternativeViewClassification = new AlternativeViewClassification(this.SessionId);
            }

            return this.m_alternativeViewClassification;
        }

        public IHasAlternativeChildClassification GetHasAlternativeChildClassification()
        {
            if (this.m_hasAltChildClassification == null)
            {
                this.m_hasAltChildClassification = new HasAlternativeChildClassification(this.SessionId);
            }

            return this.m_hasAltChildClassification;
        }

        /// <summary>
        /// The property wizard, remain-at-creation, object container and preload-children
        /// classifications are outside the system list, so registration, preload checks and Reset
        /// never touch them.
        /// </summary>
        public IPropertyWizardClassification GetPropertyWizardClassification()
        {
            if (this.m_propertyWizardClassification == null)
            {
                this.m_propertyWizardClassification = new PropertyWizardClassification(this.SessionId);
            }

            return this.m_propertyWizardClassification;
        }

        public IRemainAtCreationClassification GetRemainAtCreationClassification()
        {
            if (this.m_remainAtCreationClassification == null)
            {
                this.m_remainAtCreationClassification = new RemainAtCreationClassification(this.SessionId);
            }

            return this.m_remainAtCreationClassification;
        }

        public IObjectContainerClassification GetObjectContainerClassification()
        {
            if (this.m_objectContainerClassification == null)
            {
                this.m_objectContainerClassification = new ObjectContainerClassification(this.SessionId);
            }

            return this.m_objectContainerClassification;
        }

        public IPreloadChildrenClassification GetPreloadChildrenClassification()
        {
            if (this.m_preloadChildrenClassification == null)
            {
                this.m_preloadChildrenClassification = new PreloadChildrenClassification(this.SessionId);
            }

            return this.m_preloadChildrenClassification;
        }

        /// <summary>
        /// Unlike the four getters above, this one is in the system list.
        /// </summary>
        public IUpdateOnChildChangedClassification GetUpdateOnChildChangedClassification()
        {
            if (this.m_updateOnChildChangedClassification == null)
            {
                this.m_updateOnChildChangedClassification = new UpdateOnChildChangedClassification(this.SessionId);
            }

            return this.m_updateOnChildChangedClassification;
        }

        public IProximityBeaconClassification GetProximityBeaconClassification()
        {
            if (this.m_proxBeacon == null)
            {
                this.m_proxBeacon = new ProximityBeaconClassification(this.SessionId);
            }
            return this.m_proxBeacon;
        }

        public IHoloLensAnchorTransferBatchClassification GetHoloLensAnchorStoreClassification()
        {
            if (this.m_holoLensAnchorStoreClassification == null)
            {
                this.m_holoLensAnchorStoreClassification = new HoloLensAnchorTransferBatchClassification(this.SessionId);
            }
            return this.m_holoLensAnchorStoreClassification;
        }

        /// <summary>
        /// The building, building level, geography, line, polygon, OCR inventory and inventory
        /// collector getters are virtual and in the system list, so an override replaces the base
        /// instance in registration, preload checks and Reset.
        /// </summary>
        public virtual IBuildingClassification GetBuildingClassification()
        {
            if (this.m_building == null)
            {
                this.m_building = new BuildingClassification(this.SessionId);
            }
            return this.m_building;
        }

        public virtual IBuildingLevelClassification GetBuildingLevelClassification()
        {
            if (this.m_buildingLevl == null)
            {
                this.m_buildingLevl = new BuildingLevelClassification(this.SessionId);
            }
            return this.m_buildingLevl;
        }

        /// <summary>
        /// Outside the system list; only callers of this getter ever use the map overlay
        /// classification.
        /// </summary>
        public IMapOverlayClassification GetMapOverlayClassification()
        {
            if (this.m_mapOverlay == null)
            {
                this.m_mapOverlay = new MapOverlayClassification(this.SessionId);
            }
            return m_mapOverlay;
        }
        public virtual IGeographyClassification GetGeographyClassification()
        {
            if (this.m_geography == null)
            {
                this.m_geography = new GeographyClassification(this.SessionId);
            }
            return this.m_geography;
        }

        public virtual ILineClassification GetLineClassification()
        {
            if (this.m_line == null)
            {
                this.m_line = new LineClassification(this.SessionId);
            }
            return this.m_line;
        }

        public virtual IPolygonClassification GetPolygonClassification()
        {
            if (this.m_polygon == null)
            {
                this.m_polygon = new PolygonClassification(this.SessionId);
            }
            return this.m_polygon;
        }

        /// <summary>
        /// Same compact lazy pattern; it is in the system list.
        /// </summary>
        public IObjectWithLocationInfoClassification GetObjectWithLocationInfoClassification()
        {
            return m_objectWithLocationDescr = m_objectWithLocationDescr ?? new ObjectWithLocationInfoClassification(this.SessionId);
        }

        public virtual IOCRInventoryClassification GetOCRInventoryClassification()
        {
            if (this.m_ocrInventory == null)
            {
                this.m_ocrInventory = new OCRInventoryClassification(this.SessionId);
            }
            return m_ocrInventory;
        }

        public virtual IInventoryCollectorClassification GetInventoryCollectorClassification()
        {
            if (this.m_inventoryCollector == null)
            {
                this.m_inventoryCollector = new InventoryCollectorClassification(this.SessionId);
            }
            return m_inventoryCollector;
        }


        /// <summary>
        /// Outside the system list, so live-value content gets no processors from RegisterContent.
        /// </summary>
        public ILiveValueClassification GetLiveValueClassification()
        {
            if (this.m_liveValue == null)
            {
                this.m_liveValue = new LiveValueClassification(this.SessionId);
            }
            return this.m_liveValue;
        }
        
        public IObjectWithOCRTextClassification GetObjectWithOCRTextClassification()
        {
            if (this.m_objectWithOCRText == null)
            {
                this.m_objectWithOCRText = new ObjectWithOCRTextClassification(this.SessionId);
            }
            return this.m_objectWithOCRText;
        }

        public IUnlockGroupByScanClassification GetUnlockGroupByScanClassification()
        {
            if (this.m_unlockGroupByScanClassification == null)
            {
                this.m_unlockGroupByScanClassification = new UnlockGroupByScanClassification(this.SessionId);
            }

            return this.m_unlockGroupByScanClassification;
        }

        public IUnlockByScanClassification GetUnlockByScanClassification()
        {
            if (this.m_unlockByScanClassification == null)
            {
                this.m_unlockByScanClassification = new UnlockByScanClassification(this.SessionId);
            }

            return this.m_unlockByScanClassification;
        }

        /// <summary>
        /// The show-properties and show-documents classifications are reachable only through their
        /// getters and are not reset by Reset.
        /// </summary>
        public IShowPropertiesClassification GetShowPropertiesClassification()
        {
            if (this.m_showPropertiesClassification == null)
            {
                this.m_showPropertiesClassification = new ShowPropertiesClassification(this.SessionId);
            }

            return this.m_showPropertiesClassification;
        }

        public IShowDocumentsClassification GetShowDocumentsClassification()
        {
            if (this.m_showDocumentsClassification == null)
            {
                this.m_showDocumentsClassification = new ShowDocumentsClassification(this.SessionId);
            }

            return this.m_showDocumentsClassification;
        }

        public IIconClassification GetIconClassification()
        {
            if (this.m_iconClassification == null)
            {
                this.m_iconClassification = new IconClassification(this.SessionId);
            }

            return this.m_iconClassification;
        }

        /// <summary>
        /// The icon classification above is in the system list, while this object-with-icon
        /// classification is not.
        /// </summary>
        public IObjectWithIconClassification GetObjectWithIconClassification()
        {
            if (this.m_objectWithIconClassification == null)
            {
                this.m_objectWithIconClassification = new ObjectWithIconClassification(this.SessionId);
            }

            return this.m_objectWithIconClassification;
        }

        public IAnnotationsClassification GetAnnotationsClassification()
        {
            if (this.m_annotationsClassification == null)
            {
                this.m_annotationsClassification = new AnnotationsClassification(this.SessionId);
            }

            return this.m_annotationsClassification;
        }

        public IHotSpotsClassification GetHotSpotsClassification()
        {
            if (this.m_hotspotsClassification == null)
            {
                this.m_hotspotsClassification = new HotSpotsClassification(this.SessionId);
            }

            return this.m_hotspotsClassification;
        }

        /// <summary>
        /// The popup and the four AR getters below use the compact ?? form and are the last entries
        /// in the system list.
        /// </summary>
        public IPopupClassification GetPopupClassification()
        {
            return m_popupClassification = m_popupClassification ?? new PopupClassification(this.SessionId);
        }

        public IARItemVisibilityClassification GetARItemVisibilityClassification()
        {
            return m_arItemVisibilityClassification = m_arItemVisibilityClassification ?? new ARItemVisibilityClassification(this.SessionId);
        }

        public IARMarkerClassification GetARMarkerClassification()
        {
            return m_ARMarkerClassification = m_ARMarkerClassification ?? new ARMarkerClassification(this.SessionId);
        }

        public IARMarkerQueryClassification GetARMarkerQueryClassification()
        {
            return m_ARMarkerQueryClassification = m_ARMarkerQueryClassification ?? new ARMarkerQueryClassification(this.SessionId);
        }

        public IARContentTransformationClassification GetARContentTransformationClassification()
        {
            return m_ARContentTransformationClassification = m_ARContentTransformationClassification ?? new ARContentTransformationClassification(this.SessionId);
        }

        #endregion
        /// <summary>
        /// Returns the items of contentList that fulfil the classification, in their original
        /// order, as a new list. A null classification returns contentList itself, unfiltered and
        /// uncopied, so changes to the result then change the caller's list. A null list with a
        /// non-null classification returns null.
        /// </summary>
        public static IList<IWinXContent> Filter(IList<IWinXContent> contentList, IClassification classificationToFullfill)
        {
            if (classificationToFullfill == null)
            {
                return contentList;
            }
            else if (contentList != null)
            {
                // The query enumerates a copy, so a change to contentList during filtering cannot
                // disturb the enumeration, and ToList runs it immediately.
                return (from x in new List<IWinXContent>(contentList) 
                        where classificationToFullfill.FullfilledBy(x) 
                        select x).ToList();
            }

            return null;
        }

        /// <summary>
        /// Keeps only items that fulfil every classification by filtering the previous result with
        /// each one in turn. Example: items A, B, C with classifications X and Y, where A fulfils
        /// both, B only X and C only Y: X leaves A and B, then Y leaves A. A null entry leaves the
        /// list unchanged at its step, because the single-classification overload returns its input
        /// for null.
        /// </summary>
        public static IList<IWinXContent> Filter(IList<IWinXContent> contentList, IClassification[] classificationsToFullfill)
        {
            if (classificationsToFullfill == null)
            {
                return contentList;
            }
            else if (contentList != null)
            {
                // Copying first means the caller gets a new list even when the array is empty and
                // no step filters anything.
                IList<IWinXContent> filteredContent = new List<IWinXContent>(contentList);
                foreach (IClassification classification in classificationsToFullfill)
                {
                    filteredContent = Filter(filteredContent, classification);
                }
                return filteredContent;
            }

            return null;
        }

        /// <summary>
        /// Calls Reset on each system classification, first building any not yet created. The
        /// cached instances stay in their fields, so later getters return the same, now reset,
        /// objects; classifications outside the system list are not reset.
        /// </summary>
        public virtual void Reset()
        {
            foreach(IClassification classification in GetSystemClassifications())
            {
                classification.Reset();
            }
        }
    }
}
