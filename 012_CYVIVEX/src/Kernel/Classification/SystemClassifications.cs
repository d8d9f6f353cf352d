/*
 * Base for built-in classification metaclasses, the interface-like classes that system objects can
 * carry. GetInitialSystemClassifications builds a fresh instance of every known classification for
 * an environment. IsAutonomousMetaPropertyID scans that list to tell whether a property UID
 * belongs to an autonomous classification. Each subclass supplies its design-time properties
 * through DeliverDesignMetaProperties. MyMetaProperties reads them once, keyed by name, and reuses
 * them from then on. The class type is fixed to ClassificationInterface, and the MetaClass of
 * every classification is the system METACLASS object.
 */
using CYVIVEX.Kernel.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel.Classification
{
	#region SystemClassifications

	/// <summary>
	/// Abstract, so only the concrete classification subclasses are instantiated, each binding a
	/// UID and environment through the constructor below.
	/// </summary>
	public abstract class SystemClassifications : SystemDesignMetaClass
	{
		#region ConstructorDefinition

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemClassifications"/> class.
        /// </summary>
        /// <param name="uid">The UID.</param>
        /// <param name="environment">The environment.</param>
      	public SystemClassifications(Guid uid, CYVIVEXEnvironment environment)
		{
			// Sets the identity and owning environment before any member that reads Environment,
			// such as MetaClass or the inherited Inheritance, can be used.
			InitUidAndEnvironment(uid, environment);
		}
		#endregion ConstructorDefinition

        /// <summary>
        /// Gets the system classifications.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <returns></returns>
        public static CYVIVEXClassList<MetaClass> GetInitialSystemClassifications(CYVIVEXEnvironment environment)
        {
            // A null environment yields null rather than an empty list, and callers that enumerate
            // the result must handle that.
            if (environment != null)
            {
                // Every call constructs new instances, so two calls return distinct objects for
                // the same classification. Callers that compare by reference, or that cache
                // per-instance data such as MyMetaProperties, do not share state between calls.
                var retVal = new CYVIVEXClassList<MetaClass>
                               {
                                   new TaskClassification(environment),
                                   new MeasurementTaskClassification(environment),
                                   new GeoClassification(environment),
                                   new EventClassification(environment),
                                   new EventOwnerClassification(environment),
                                   new StatusColorClassification(environment),
                                   new FileDocumentClassification(environment),
                                   new DocumentFitModeClassification(environment),
                                   new ThumbnailedFileClassification(environment),
                                   new QueryClassification(environment),
                                   new OfflineQueryClassification(environment),
                                   new RedlinedFileClassification(environment),
                                   new IDMarkerQueryClassification(environment),
                                   new MapLayerClassification(environment),
                                   new MapLayerWithIconClassification(environment),
                                   new MapItemClassification(environment),
                                   new RootClassification(environment),
                                   new SortedItemClassification(environment),
                                   new MarkerIDClassification(environment),
                                   new EditableDocumentClassification(environment),
                                   new IDMarkerScanQueryClassification(environment),
                                   new ObjectWithIdMarkerClassification(environment),
                                   new PoiGroupClassification(environment),
                                   new PoiGroupItemClassification(environment),
                                   new UserGroupClassification(environment),
                                   new LoginClassification(environment),
                                   new ValueReportingClassification(environment),
                                   new RFIDTagScanQueryClassification(environment),
                                   new ObjectWithRFIDTagClassification(environment),
                                   new ObjectWithOCRTextClassification(environment),
                                   new DocumentClassification(environment),
                                   new UrlDocumentClassification(environment),
                                   new TextDocumentClassification(environment),
                                   new ThumbnailedDocumentClassification(environment),
                                   new BuildingClassification(environment),
                                   new BuildingLevelClassification(environment),
                                   new DocumentOwnerClassification(environment),
                                   new MapOverlayClassification(environment),
                                   new InventoryCollectorClassification(environment),
                                   new InventoryClassification(environment),
                                   new OCRInventoryClassification(environment),
                                   new ShowDocumentsClassification(environment),
                                   new ShowPropertiesClassification(environment),
                                   new StatusIconClassification(environment),
                                   new ObjectWithStatusIconClassification(environment),
                                   new UnlockByScanClassification(environment),
                                   new UnlockGroupByScanClassification(environment),
                                   new SafetyRelevantDocumentClassification(environment),
                                   new SafetyRelevantObjectClassification(environment),
                                   new GeographyClassification(environment),
                                   new GeoLineClassification(environment),
                                   new GeoPolygonClassification(environment),
                                   new BeaconClassification(environment),
                                   new TrilaterationBeaconClassification(environment),
                                   new ProximityBeaconClassification(environment),
                                   new ReferenceLocationClassification(environment),
                                   new ProximityMonitoringClassification(environment),
                                   new AlternativeViewClassification(environment),
                                   new HasAlternativeChildrenClassification(environment),
                                   new ChildAreaTemplateClassification(environment),
                                   new ChildItemTemplateClassification(environment),
                                   new OfflineAvailableDocumentClassification(environment),
                                   new WizardCreationClassification(environment),
                                   new ObjectContainerClassification(environment),
                                   new RemainAtCreationClassification(environment),
                                   new ValueSeriesClassification(environment),
                                   new IconClassification(environment),
                                   new ObjectWithIconClassification(environment),
                                   new HoloLensAnchorTransferBatchClassification(environment),
                                   new PreloadChildrenClassification(environment),
                                   new AnnotationClassification(environment),
                                   new HotspotClassification(environment),
                                   new UpdateOnChildChangedClassification(environment),
                                   new ARContentRotationClassification(environment),
                                   new ARContentScaleClassification(environment),
                                   new ARContentTranslationClassification(environment),
                                   new ARItemObjectVisibilityClassification(environment),
                                   new ARContentReferenceClassifications(environment),
                                   new ARMarkerClassification(environment),
                                   new DirectARMarkerClassification(environment),
                                   new GeoARMarkerClassification(environment),
                                   new ScanQueryARMarkerClassification(environment),
                                   new HierarchyFilterableClassification(environment),
                                   new HierarchyFilterableFolderClassification(environment),
                                   new GeoTagClassification(environment),
                                   new OfflineTemplateQueryClassification(environment),
                                   new TemplatableDataClassification(environment),
                                   new ObjectWithLocationInfoClassification(environment),
                                   new FreeTextQueryClassification(environment)
                               };

                return retVal;
            }

            return null;
        }

		/// <summary>
		/// The class type is fixed; assigning it throws NotSupportedException instead of being
		/// ignored.
		/// </summary>
		public override MetaClassTypes ClassType 
		{
			get { return MetaClassTypes.ClassificationInterface; }
			set { throw new System.NotSupportedException(); }
		}

		public override bool IsRelationData 
		{
			get { return false; }
		}

		#region instance methods (interface inherited from MetaClass )
        /// <summary>
        /// MetaClass of this object
        /// </summary>
        /// <value></value>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
		public override MetaClass MetaClass 
		{
			// TryGetSystemObject may leave mclass null when the METACLASS object is not
			// registered. The type check returns null both in that case and when the object is
			// some other BaseClass.
			get 
			{
				BaseClass mclass;
				Environment.TryGetSystemObject(SystemObjects.METACLASS, out mclass);
				// The is-check already fails for null, so the null comparison does not change the
				// outcome.
				if (mclass != null && mclass is MetaClass)
				{
					return (MetaClass)mclass;
				}
				return null;
			}
		}

        /// <summary>
        /// Overridden by classifications that define properties; the default yields none, which
        /// leaves MyMetaProperties empty.
        /// </summary>
        protected virtual CYVIVEXClassList<MetaProperty> DeliverDesignMetaProperties()
        { 
            return new CYVIVEXClassList<MetaProperty>();
        }

        /// <summary>
        /// Lazily built cache of this instance's design properties keyed by name; null until
        /// MyMetaProperties first runs.
        /// </summary>
        private Dictionary<string, MetaProperty> m_metaProperties;

        /// <summary>
        /// Runs DeliverDesignMetaProperties only once per instance and returns the cached
        /// dictionary afterwards. Later changes in what a subclass would deliver are not seen by
        /// that instance.
        /// </summary>
        protected override Dictionary<string, MetaProperty> MyMetaProperties()
        {
            if (m_metaProperties == null)
            {
                m_metaProperties = new Dictionary<string, MetaProperty>();
                var mProperties = this.DeliverDesignMetaProperties();
                foreach (MetaProperty mProperty in mProperties)
                {
                    // multiple defined mProperties in SystemClassifications are ignored
                    if (!m_metaProperties.ContainsKey(mProperty.Name))
                    {
                        // The first property with a given name wins. For example, if two delivered
                        // properties are both named Color, only the earlier one in the delivered
                        // list is kept.
                        m_metaProperties.Add(mProperty.Name, mProperty);
                    }
                }
            }
            return m_metaProperties;
        }

        /// <summary>
        /// Plain concatenation with no separator: prefix "I" and Name "Geo" give "IGeo".
        /// </summary>
        public override string RuntimeInterfaceName(string prefix)
        {
            return prefix + this.Name;
        }

        #endregion 
		
        /// <summary>
        /// The environment must be non-null, because for null the factory returns null and
        /// enumerating that throws. A fresh set of classifications is built on every call, and the
        /// search stops at the first autonomous one that claims the UID.
        /// </summary>
        public static bool IsAutonomousMetaPropertyID(CYVIVEXEnvironment environment, Guid uid)
        {
            foreach (var systemClassification in GetInitialSystemClassifications(environment))
            {
                // Classifications that do not derive from AutonomousClassification are skipped, so
                // only autonomous ones can make the result true.
                if (systemClassification is AutonomousClassification)
                {
                    if (((AutonomousClassification)systemClassification).IsAutonmousPropertyUID(uid))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the interface name of the parent classification with the same prefix, for example
        /// "I" plus the parent's Name. It returns null when there is no parent, so callers must
        /// handle a missing base interface.
        /// </summary>
        public virtual string InheritanceString(string prefix)
        {
            var metaClass = Inheritance;
            if (metaClass != null)
            {
                return metaClass.RuntimeInterfaceName(prefix);
            }
            return null;
        }
    }
	#endregion SystemClassifications
}
