/*
 * Provides shared marker handling for classifications whose marker lists are autonomous
 * properties. TryEvaluateMarkers fetches the marker strings of one type from an object and joins
 * them with SEPERATOR. SetMarkersAsAdditionalProperties then writes that joined string into the
 * content. Subclasses call the two in this order.
 */
using System;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class ObjectsWithMarkerClassification : AutonomousClassification
    {
        public const string SEPERATOR = "BED235C9-2879-41FF-98CC-EB70D8CC1834";

        public ObjectsWithMarkerClassification(Guid id, CYVIVEXEnvironment environment): base(id, environment)
        {

        }

        /// <summary>
        /// For example, markers A and B give A + SEPERATOR + B, and a single marker gives itself
        /// with no separator. When the lookup fails, markers stays null and the method returns
        /// false.
        /// </summary>
        protected virtual bool TryEvaluateMarkers(BaseClass owner, ScanMarkerType type, out string markers)
        {
            markers = null;
            if (IdMarker.TryGetMarkers(owner, type, out string[] markerstrings))
            {
                markers = String.Join(SEPERATOR, markerstrings);
                return true;
            }
            return false;
        }

        protected void SetMarkersAsAdditionalProperties(CyvivexContent content, string propertyName, Guid metapropertyID, string markers)
        {
            if (content != null && content.PropertyValues != null)
            {
                foreach (var prop in content.PropertyValues)
                {
                    // Every property value that matches the name and ID gets the same string as
                    // both value and display value. The string is also recorded as additional
                    // version info under that property's ID.
                    if (IsRequiredProperty<TypePropertyValue<string>>(prop, propertyName, metapropertyID))
                    {
                        var typeProp = (TypePropertyValue<string>)prop;
                        typeProp.Value = markers;
                        typeProp.DisplayValue = markers;
                        content.AddAdditionalVersionInfo(prop.MetaPropertyID, markers);
                    }
                }
            }
        }
    }
}
