using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// criterion describing a polygon with geo-coordinates (including atltitude)
    /// </summary>
    [Serializable]
    [DataContract]
    public class GeoFenceCriterion : GeoCriterion
    {
        /// <summary>
        /// geo coordinate property (including atltitude), essential for a fence
        /// </summary>
        [DataMember]
        public virtual GeoData[] Polygon { get; set; }
      
        /// <summary>
        /// initializes a new instance of the this class (actually no specific needs here)
        /// </summary>
        public GeoFenceCriterion(GeoData[] polygon)
        {
            this.Polygon = polygon;
        }

        /// <summary>
        /// determine if the GeoFenceCriterion is formally incorrect or not.
        /// </summary>
        internal override bool IsWellDefined
        {
            get
            {
                // At least three points are needed to enclose an area. The null test must come
                // first because GetPolygonData returns null without an array. The fence may not
                // cross itself or exceed 180 in longitude size.
                return (base.IsWellDefined && (this.Polygon != null) && (this.Polygon.Length > 2) && (!GetPolygonData().IsSelfIntersecting()) && (this.GetLongitudeExtent() <= 180));
            }
        }

        /// <summary>
        /// true if the geo parameter lies inside (or, for "Outside", outside) the fence
        /// </summary>
        internal override bool FullfilledBy(PushParameter parameter)
        {
            if ((parameter != null) && (parameter is TypedPushParameter<GeoData>))
            {
                // A missing polygon or a missing position never fulfils the criterion, whatever
                // Outside says.
                if ((this.Polygon != null) && (((TypedPushParameter<GeoData>)parameter).Value != null))
                {
                    GeoInformation tstLoc = new GeoInformation(((TypedPushParameter<GeoData>)parameter).Value.Lat, ((TypedPushParameter<GeoData>)parameter).Value.Lon, ((TypedPushParameter<GeoData>)parameter).Value.Alt);
                    // The criterion is fulfilled when the inside test differs from Outside: inside
                    // with Outside false, or outside with Outside true.
                    if(!this.Outside.Equals(this.GetPolygonData().IsPointWithin(tstLoc)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// returns the absolute longitude extent of the polygon
        /// </summary>
        private double GetLongitudeExtent()
        {
            if(this.Polygon != null)
            {
                double longExtenz;
                double latExtenz;
                this.GetPolygonData().GetSize(out longExtenz,out latExtenz);
                // The sign is dropped so that only the size is compared against 180.
                return Math.Abs(longExtenz);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// helper method to get a GeoPolygon-structure as defined in the library of the utility class(es)
        /// </summary>
        private GeoPolygon GetPolygonData()
        {
            if(this.Polygon != null)
            {
                // The polygon is rebuilt from the array on each call, so changes to Polygon are
                // always reflected.
                GeoPolygon poly = new GeoPolygon();
                foreach (GeoData geoDat in this.Polygon)
                {
                    poly.AddPoint(new GeoInformation(geoDat.Lat,geoDat.Lon,geoDat.Alt));
                }
                return poly;
            }
            else
            {
                return null;
            }
        }
    }
}
