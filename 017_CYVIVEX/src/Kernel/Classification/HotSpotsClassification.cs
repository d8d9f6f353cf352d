/*
 * Reads and writes hotspot data as a raw byte array kept in the HOTSPOTS property, wrapped in a
 * PngIconData object. The Boolean results tell whether the property exists on the content, and for
 * reading also whether a wrapper is stored.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public class HotSpotsClassification : CollectableClassification, IHotSpotsClassification
    {
        public static Guid GUID = new Guid("5B984829-F0FB-4FF3-8067-845F2B06DD10");

        public static string HOTSPOT_PROPERTY_NAME = "HOTSPOTS";

        public HotSpotsClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        /// <summary>
        /// False when the property is missing or its wrapper is null; a wrapper without bytes still
        /// yields true with hotspots set to null.
        /// </summary>
        public virtual bool TryGetHotSpots(IContent content, out byte[] hotspots)
        {
            hotspots = null;
            IProperty<PngIconData> IconDataProperty;
            if (TryGetProperty(content, HOTSPOT_PROPERTY_NAME, out IconDataProperty) && IconDataProperty.Value != null)
            {
                hotspots = IconDataProperty.Value.Value;
                return true;
            }
            return false;
        }

        public virtual bool TrySetHotSpots(IContent content, byte[] hotspots)
        {
            IProperty<PngIconData> IconDataProperty;
            if (TryGetProperty(content, HOTSPOT_PROPERTY_NAME, out IconDataProperty))
            {
                // A new wrapper replaces the old one before the bytes are assigned, so earlier
                // data is dropped; when the property does not exist, nothing changes and false is
                // returned.
                IconDataProperty.Value = new PngIconData();
                IconDataProperty.Value.Value = hotspots;
                
                return true;
            }
            return false;
        }
    }
}
