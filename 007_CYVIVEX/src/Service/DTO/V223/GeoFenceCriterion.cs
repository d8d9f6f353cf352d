/*
 * Push criterion, serialized as a data contract, that describes an area by two GeoData corners
 * named north-west and south-east.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class GeoFenceCriterion : GeoCriterion
    {


        [DataMember]
        public virtual GeoData GeoNorthWest
        {
            get;
            set;
        }

        [DataMember]
        public virtual GeoData GeoSouthEast
        {
            get;
            set;
        }

        public GeoFenceCriterion() { }
    }
}
