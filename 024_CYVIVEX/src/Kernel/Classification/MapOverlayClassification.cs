using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    ///     Classifies these documents as map overlays, e.g., paths over maps.
    /// </summary>
    internal class MapOverlayClassification : FileDocumentClassification, IMapOverlayClassification
    {
        public static Guid GUID = new Guid("27A2455F-FF10-4F36-9C30-1C4E2E6F0661");
        public static string LOCATION_CENTER_NAME = "LOCATION_CENTER";
        public static string WIDTH_METERS_NAME = "WIDTH_METERS";
        public static string ROTATION_CW_DEGREES_NAME = "ROTATION_CLOCKWISE_DEGREES";
        /// <summary>
        /// This holds the same text as the geography z-level name, so both classifications read the
        /// same property.
        /// </summary>
        public static string Z_LEVEL_NAME = "Z_LEVEL";

        #region IOverlayDocumentClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            get
            {
                // Overlay placement names come first, then the file type name from the file
                // document base.
                var returnValue = new System.Collections.Generic.List<string>();
                returnValue.Add(LOCATION_CENTER_NAME);
                returnValue.Add(WIDTH_METERS_NAME);
                returnValue.Add(ROTATION_CW_DEGREES_NAME);
                returnValue.Add(Z_LEVEL_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        /// <summary>
        /// Tries to retrieve the location center of this overlay.
        /// </summary>
        /// <param name="content">The document that should the tagged item.</param>
        /// <param name="locationCenter">The calculated location center.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetLocationCenter(IContent content, out GeoInformation locationCenter)
        {
            // A default position is returned when the property is missing or holds null.
            locationCenter = new GeoInformation();
            Property<GeoData> prop;
            if (TryGetProperty(content, LOCATION_CENTER_NAME, out prop))
            {
                var geoData = prop.Value;
                // A property that exists but holds null still returns true, leaving the default
                // position in place.
                if (geoData != null
                    )
                {
                    locationCenter = new GeoInformation(geoData.Lat, geoData.Lon, geoData.Alt);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries to retrieve the width in metres of this overlay.
        /// </summary>
        /// <param name="content">The document that should the tagged item.</param>
        /// <param name="width">The width in meters.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetWidthInMeters(IContent content, out double width)
        {
            width = 0;
            Property<double?> prop;
            if (TryGetProperty(content, WIDTH_METERS_NAME, out prop))
            {
                // A stored null becomes 0.0 with a result of true, so callers cannot tell a zero
                // width from a null one.
                width = prop.Value != null ? prop.Value.Value : 0.0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries to retrieve the rotation clockwise in degress of this overlay.
        /// </summary>
        /// <param name="content">The document that should the tagged item.</param>
        /// <param name="rotation">The rotation in degrees.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetRotationClockWiseInDegrees(IContent content, out double rotation)
        {
            rotation = 0;
            Property<double?> prop;
            if (TryGetProperty(content, ROTATION_CW_DEGREES_NAME, out prop))
            {
                // A stored null is read as no rotation; the value is passed on as stored, for
                // example 450 stays 450.
                rotation = prop.Value != null ? prop.Value.Value : 0.0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries to retrieve the z-level of this overlay.
        /// </summary>
        /// <param name="content">The document that should the tagged item.</param>
        /// <param name="zLevel">The z-level.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetZLevel(IContent content, out int zLevel)
        {
            zLevel = 0;
            Property<int?> prop;
            if (TryGetProperty(content, Z_LEVEL_NAME, out prop))
            {
                // A stored null gives level 0 with true; a missing property gives level 0 with
                // false.
                zLevel = prop.Value != null ? prop.Value.Value : 0;
                return true;
            }
            return false;
        }

        #endregion
    }
}
