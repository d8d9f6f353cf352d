/*
 * Push criterion, serialized as a data contract, that carries one GeoData point and a Radius
 * value.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class GeoRadiusCriterion : GeoCriterion
    {


        [DataMember]
        public virtual GeoData Geo
        {
            get;
            set;
        }

        /// <summary>
        /// Plain double with no range check or unit fixed here; it stays 0 when not set.
        /// </summary>
        [DataMember]
        public virtual double Radius
        {
            get;
            set;
        }

        public GeoRadiusCriterion() { }
    }
}
