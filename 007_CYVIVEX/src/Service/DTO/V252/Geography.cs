/*
 * A geometry made of a type code and an ordered array of GeoData points. Equality, hashing and
 * cloning all follow the points in array order. ToString shows a localized type name and the point
 * count: code 1 is a line, code 2 is a polygon, and any other code is unknown.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Contract.Resources;

namespace CYVIVEX.Service.DTO.V252
{
    [DataContract]
    public class Geography : IEquatable<Geography>, ICloneable
    {
        [DataMember]
        public int GeoType { get; set; }

        [DataMember]
        public GeoData[] Points { get; set; }

        #region IEquatable implementation

        /// <summary>
        /// The copy gets a new array of cloned points, so it shares no point instances with the
        /// original; a null Points stays null.
        /// </summary>
        public object Clone()
        {
            return new Geography
            {
                GeoType = GeoType,
                Points = Points == null ? null : Points.Select(x => (GeoData) x.Clone()).ToArray()
            };
        }

        public override bool Equals(object obj)
        {
            return obj is Geography && Equals((Geography) obj);
        }

        /// <summary>
        /// A null argument is unequal, and the GeoType codes must match before the points are
        /// examined.
        /// </summary>
        public bool Equals(Geography other)
        {
            // ReSharper disable once PossibleNullReferenceException
            if (other == null) return false;

            if (other.GeoType != GeoType) return false;

            var pointsToCompare = other.Points;
            // The same array reference, or null on both sides, is equal at once.
            if (Points == pointsToCompare) return true;
            if (Points == null && pointsToCompare != null) return false;
            // Two non-null arrays match only when they have the same length and each pair of
            // points is equal, in order.
            if (Points != null && pointsToCompare == null) return false;

            // ReSharper disable once PossibleNullReferenceException
            return Points.SequenceEqual(pointsToCompare);
        }

        public override int GetHashCode()
        {
            // The unchecked block lets overflow wrap around instead of throwing. For example,
            // GeoType 1 with no points gives 391 + 1 = 392, and each non-null point then turns the
            // result into result*23 + its hash. Null points are skipped.
            unchecked
            {
                int result = 391;
                result += GeoType.GetHashCode();
                if (Points != null)
                {
                    foreach (var point in Points)
                        if (point != null)
                            result = result*23 + point.GetHashCode();
                }
                return result;
            }
        }

        #endregion

        public override string ToString()
        {
            string type;
            // The type code picks the localized name; every code other than 1 and 2 uses the
            // unknown-type text.
            switch (GeoType)
            {
                case 1:
                    type = Resource.GeographyTypeLine;
                    break;
                case 2:
                    type = Resource.GeographyTypePolygon;
                    break;
                default:
                    type = Resource.GeographyTypeUnknown;
                    break;
            }
            // When Points is null, the count argument is null and string.Format writes it as empty
            // text.
            return string.Format(Resource.GeographyFormatString, type, Points?.Length);
        }
    }
}
