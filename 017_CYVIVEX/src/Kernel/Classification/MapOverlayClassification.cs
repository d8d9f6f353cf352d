/*
 * Describes map overlays: file documents placed on a map by a center location, a width in meters,
 * a clockwise rotation in degrees and a z-level. Each getter looks up its property by fixed name
 * and converts it to a non-nullable result. A property that is present but null therefore comes
 * back as zero, or as an empty GeoInformation, with a true result. The preload list joins these
 * four names with whatever the file document base preloads.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    internal class MapOverlayClassification : FileDocumentClassification, IMapOverlayClassification
    {
        public static Guid GUID = new Guid("27A2455F-FF10-4F36-9C30-1C4E2E6F0661");
        public static String LOCATION_CENTER_NAME = "LOCATION_CENTER";
        public static String WIDTH_METERS_NAME = "WIDTH_METERS";
        public static String ROTATION_CW_DEGREES_NAME = "ROTATION_CLOCKWISE_DEGREES";
        public static String Z_LEVEL_NAME = "Z_LEVEL";

        public override Guid ClassificationUID { get { return GUID; } }

        /// <summary>
        /// Builds a fresh list on every read, with the four overlay names first and then the base
        /// names, so both sets are preloaded together.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<string> PropertiesToPreload
        {
            get
            {
                System.Collections.Generic.List<String> preloadProperties = new System.Collections.Generic.List<string>();
                preloadProperties.Add(LOCATION_CENTER_NAME);
                preloadProperties.Add(WIDTH_METERS_NAME);
                preloadProperties.Add(ROTATION_CW_DEGREES_NAME);
                preloadProperties.Add(Z_LEVEL_NAME);

                preloadProperties.AddRange(base.PropertiesToPreload);

                return preloadProperties;
            }
        }

        public MapOverlayClassification(string sessionId)
            : base(sessionId)
        {
        }

        public bool TryGetLocationCenter(IContent content, out GeoInformation locationCenter)
        {
            // Starts as a default GeoInformation so the out value is never unset; a found property
            // with null GeoData still returns true with this default.
            locationCenter = new GeoInformation();

            IProperty<GeoData> locationCenterProperty;
            if (TryGetProperty<GeoData>(content, LOCATION_CENTER_NAME, out locationCenterProperty))
            {
                var geoData = locationCenterProperty.Value;
                if (geoData != null)
                {
                    // Copies latitude, longitude and altitude from the stored GeoData into a new
                    // GeoInformation.
                    locationCenter = new GeoInformation(geoData.Lat, geoData.Lon, geoData.Alt);
                }
                return true;
            }
            return false;
        }

        public bool TryGetWidthInMeters(IContent content, out Double width)
        {
            width = 0;
            IProperty<Double?> widthProperty;
            if (TryGetProperty<Double?>(content, WIDTH_METERS_NAME, out widthProperty))
            {
                // A null width maps to 0: a property found with no value gives width 0 and true,
                // exactly as a stored 0 would.
                width = widthProperty.Value.HasValue ? widthProperty.Value.Value : 0;
                return true;
            }
            return false;
        }

        public bool TryGetRotationClockWiseInDegrees(IContent content, out Double rotation)
        {
            rotation = 0;
            IProperty<Double?> rotationProperty;
            if (TryGetProperty<Double?>(content, ROTATION_CW_DEGREES_NAME, out rotationProperty))
            {
                rotation = rotationProperty.Value.HasValue ? rotationProperty.Value.Value : 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same Z_LEVEL key as GeographyClassification, but here the result is a plain int
        /// that defaults to 0.
        /// </summary>
        public bool TryGetZLevel(IContent content, out int zLevel)
        {
            zLevel = 0;
            IProperty<int?> zlevelProperty;
            if (TryGetProperty<int?>(content, Z_LEVEL_NAME, out zlevelProperty))
            {
                zLevel = zlevelProperty.Value.HasValue ? zlevelProperty.Value.Value : 0;
                return true;
            }
            return false;
        }
    }
}
