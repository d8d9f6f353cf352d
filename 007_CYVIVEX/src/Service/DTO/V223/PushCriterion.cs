/*
 * Abstract root of the push criterion types; the KnownType and XmlInclude lists let the
 * data-contract and XML serializers accept the four concrete subclasses wherever a PushCriterion
 * is declared.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// A new concrete subclass must be added to both attribute lists below.
    /// </summary>
    [DataContract]
    [KnownType(typeof(SatelliteCriterion))]
    [KnownType(typeof(LoginCriterion))]
    [KnownType(typeof(GeoRadiusCriterion))]
    [KnownType(typeof(GeoFenceCriterion))]
    [XmlInclude(typeof(SatelliteCriterion))]
    [XmlInclude(typeof(LoginCriterion))]
    [XmlInclude(typeof(GeoRadiusCriterion))]
    [XmlInclude(typeof(GeoFenceCriterion))]
    public abstract class PushCriterion
    {
        protected PushCriterion() { }
    }
}
