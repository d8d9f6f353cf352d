using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// criterion describing a geo coordinate and a radius
    /// </summary>
    [Serializable]
    [DataContract]
    public class GeoRadiusCriterion : GeoCriterion
    {
        /// <summary>
        /// geo coordinate property (including atltitude), essential for a fence
        /// </summary>
        [DataMember]
        public virtual GeoData Geo { get; set; }
        
        /// <summary>
        /// radius property, essential for a circ
        /// </summary>
        [DataMember]
        public virtual double Radius { get; set; }

        /// <summary>
        /// initializes a new instance of the this class (actually no specific needs here)
        /// </summary>
        public GeoRadiusCriterion(GeoData center, double radius)
        {
            this.Geo = center;
            this.Radius = radius;
        }

        /// <summary>
        /// true if the geo parameter lies inside (or, for "Outside", outside) the circle
        /// </summary>
        internal override bool FullfilledBy(PushParameter parameter)
        {
            if ((parameter != null) && (parameter is TypedPushParameter<GeoData>))
            {
                // A missing centre or a radius of zero or less never fulfils the criterion, even
                // with Outside set.
                if ((this.Geo != null) && (this.Radius > 0))
                {
                    if (((TypedPushParameter<GeoData>)parameter).Value != null)
                    {
                        GeoInformation tstLoc = new GeoInformation(((TypedPushParameter<GeoData>)parameter).Value.Lat, ((TypedPushParameter<GeoData>)parameter).Value.Lon, ((TypedPushParameter<GeoData>)parameter).Value.Alt);
                        GeoInformation center = new GeoInformation(this.Geo.Lat, this.Geo.Lon, this.Geo.Alt);
                        // Radius is divided by 1000 before it reaches GeoCircle; for example, 2500
                        // becomes 2.5.
                        GeoCircle circ = new GeoCircle
                        {
                            Center = center,
                            Radius = this.Radius / 1000
                        };

                        // The criterion is fulfilled when the circle test differs from Outside, so
                        // Outside true matches only positions beyond the circle.
                        if (!this.Outside.Equals(circ.IsWithin(tstLoc)))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// determine if the GeoRadiusCriterion is formally incorrect or not.
        /// </summary>
        internal override bool IsWellDefined
        {
            get
            {
                // These are the same conditions FullfilledBy requires before it tests a position.
                return (base.IsWellDefined && (this.Geo != null) && (this.Radius > 0));
            }
        }
    }
}
