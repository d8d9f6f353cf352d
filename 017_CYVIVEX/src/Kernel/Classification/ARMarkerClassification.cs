/*
 * Identifies AR marker content and its direct and geo variants by classification id, and reads the
 * marker id and side length with fallback values. It also keeps an index from marker id to the
 * UIDs of registered instances. RegisterInstance feeds that index on top of the collectable base,
 * Reset empties it along with the base state, and GetInstancesWithARMarkerID reads it back, so
 * lookups see only instances registered since the last reset.
 */
using System;
using CYVIVEX.Library.Interfaces;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public partial class ARMarkerClassification : CollectableClassification, IARMarkerClassification
    {
        /// <summary>
        /// Classification ids checked by IsARMarker, IsDirectARMarker and IsGeoARMarker;
        /// ARMARKER_UID is also this classification's own ClassificationUID.
        /// </summary>
        public static Guid ARMARKER_UID = new Guid("ede2ac11-ae7f-4b33-a3c2-4bd49c1e3dbd");
        public static Guid DIRECT_ARMARKER_UID = new Guid("206a7a97-555e-4dee-ad8c-a7d477f414a3");
        public static Guid GEO_ARMARKER_UID = new Guid("74abfb6a-2345-4c1a-b0db-8337725f3bd2");

        public static string ARMARKER_ID_PROPERTY = "ARMARKERID";
        public static string ARMARKER_SIDELENGTH_PROPERTY = "ARMARKERSIDELENGTH";
        public static string GEO_PROPERTY = "GEO";
        public static string ARMARKER_YAW_PROPERTY = "ARMARKERYAW";
        public static string ARMARKER_PITCH_PROPERTY = "ARMARKERPITCH";
        public static string ARMARKER_ROLL_PROPERTY = "ARMARKERROLL";

        /// <summary>
        /// Maps a marker id to the UIDs of the registered instances that carry it; RegisterInstance
        /// fills it and Reset clears it.
        /// </summary>
        private Dictionary<int, ISet<Guid>> dict = new Dictionary<int, ISet<Guid>>();

        public ARMarkerClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
            => ARMARKER_UID;

        public bool IsARMarker(IWinXContent content)
        {
            return FullfillsClassification(content, ARMARKER_UID);
        }

        public bool IsDirectARMarker(IWinXContent content)
        {
            return FullfillsClassification(content, DIRECT_ARMARKER_UID);
        }

        public bool IsGeoARMarker(IWinXContent content)
        {
            return FullfillsClassification(content, GEO_ARMARKER_UID);
        }

        /// <summary>
        /// Returns 0 both when the lookup fails and when it succeeds without a value, so an id of 0
        /// cannot be told apart from a missing id.
        /// </summary>
        public int GetARMarkerID(IWinXContent content)
        {
            int? id = 0;
            if (TryGetValue(content, ARMARKER_ID_PROPERTY, out id))
            {
                return id.HasValue ? id.Value : 0;
            }
            return 0;
        }

        /// <summary>
        /// Falls back to 1.0 when the side length is missing or null; the initial 0.0 is
        /// overwritten by the out parameter and is never returned.
        /// </summary>
        public double GetARMarkerSideLength(IWinXContent content)
        {
            double? sideLength = 0.0;
            if (TryGetValue(content, ARMARKER_SIDELENGTH_PROPERTY, out sideLength))
            {
                return sideLength.HasValue ? sideLength.Value : 1.0;
            }
            return 1.0;
        }

        /// <summary>
        /// Clears the marker-id index after the base reset, so no mapping from a previous
        /// registration round is kept.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            dict.Clear();
        }

        public override void RegisterInstance(IWinXContent instance)
        {
            base.RegisterInstance(instance);
            // The id comes from GetARMarkerID, which yields 0 for a missing id, so such instances
            // are indexed under 0 as well.
            int? id = GetARMarkerID(instance);
            if (instance != null && id.HasValue)
            {
                RegisterInstance(dict, instance.UID, id.Value);
            }
        }

        public ISet<Guid> GetInstancesWithARMarkerID(int id)
        {
            return GetInstancesWithValue(dict, id);
        }

        /// <summary>
        /// Names the marker properties handed to the base for preloading: id and side length, plus
        /// the geo value and the yaw, pitch and roll angles.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload 
        {
            get
            {
                return new [] { ARMARKER_ID_PROPERTY, ARMARKER_SIDELENGTH_PROPERTY, GEO_PROPERTY, ARMARKER_YAW_PROPERTY, ARMARKER_PITCH_PROPERTY, ARMARKER_ROLL_PROPERTY };
            }
        }
    }
}
