/*
 * Reads proximity beacon data from content properties: the beacon UUID, the major and minor
 * numbers, geographic position, propagation factor, transmission power and proximity distance.
 * Every getter first sets its out value to a marker, such as Guid.Empty, the type's minimum value
 * or an empty position. It then tries to read the property and returns whether a usable value was
 * found. All seven property names are listed for preloading together.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    internal class ProximityBeaconClassification : CollectableClassification, IProximityBeaconClassification
    {

        public static Guid Proximity_Beacon_GUID = new Guid("8C1B5EC7-856A-44B9-8170-8E850F37AEDF");
        
        //Properties for the Proximity Beacon Classification
        public static string UUID_BEACON_PROPERTY = "UUID";
        public static string MAJOR_PROPERTY = "MAJOR";
        public static string MINOR_PROPERTY = "MINOR";
        public static string GEO_PROPERTY = "GEO";
        public static string PROPAGATION_FACTOR_PROPERTY = "PROPAGATION_FACTOR";
        public static string TRANSMISSION_POWER_PROPERTY = "TRANS_POWER";
        public static string PROXIMITY_DISTANCE_PROPERTY = "PROXIMITY_DISTANCE";

        public ProximityBeaconClassification(string sessionId) : base(sessionId)
        {
        }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[]{UUID_BEACON_PROPERTY,MAJOR_PROPERTY,MINOR_PROPERTY,GEO_PROPERTY, PROPAGATION_FACTOR_PROPERTY, TRANSMISSION_POWER_PROPERTY, PROXIMITY_DISTANCE_PROPERTY};
            }
        }

        public override Guid ClassificationUID
        {
            get
            {
                return Proximity_Beacon_GUID;
            }
        }

        public bool tryGetUUID(IContent content, out Guid uuid)
        {
            uuid = Guid.Empty;         
            IProperty<string> uuidString;
            if (TryGetProperty(content, UUID_BEACON_PROPERTY, out uuidString))
            {
                try
                {
                    // Guid.Parse throws on a malformed or null string, and the catch turns that
                    // into false with uuid left at Guid.Empty; for example, a stored value of
                    // "abc" gives false.
                    uuid = System.Guid.Parse(uuidString.Value);
                    return true;
                }
                catch(Exception)
                {
                    return false;
                }
                
            }
            return false;
        }

        public bool tryGetMajor(IContent content, out long major)
        {
            // Int64.MinValue lies outside the int range of the stored value, so it can never be
            // confused with a real major number.
            major = Int64.MinValue;
            IProperty<int?> majorInt;
            if (TryGetProperty(content, MAJOR_PROPERTY, out majorInt))
            {
                try
                {
                    // Reading .Value of a null int? throws InvalidOperationException, which the
                    // catch turns into false with major still at Int64.MinValue.
                    major = majorInt.Value.Value;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public bool tryGetMinor(IContent content, out long minor)
        {
            minor = Int64.MinValue;
            IProperty<int?> minorInt;
            if (TryGetProperty(content, MINOR_PROPERTY, out minorInt))
            {
                try
                {
                    // This works the same way as major: a stored int widens to long, and a null
                    // stored value throws, is caught, and leaves minor at Int64.MinValue.
                    minor = minorInt.Value.Value;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public bool tryGetPosition(IContent content, out GeoInformation position)
        {
            // This empty default remains when the property exists but holds no geo data.
            position = new GeoInformation();
            IProperty<CYVIVEX.Service.GeoData> geo;
            if (TryGetProperty(content, GEO_PROPERTY, out geo))
            {
                CYVIVEX.Service.GeoData geoData = geo.Value;
                if (geoData != null)
                {
                    position = new GeoInformation(geoData.Lat, geoData.Lon, geoData.Alt);
                }
                // Returns true once the property exists, even when its data is null and position
                // stays the empty default.
                return true;
            }
            return false;
        }

        public bool tryGetPropagationFactor(IContent content, out double propFactor)
        {
            // Double.MinValue marks that no factor was read.
            propFactor = Double.MinValue;
            IProperty<double?> prop;
            if (TryGetProperty(content, PROPAGATION_FACTOR_PROPERTY, out prop) && prop.Value.HasValue)
            {
                // A null stored value yields false, like major and minor.
                propFactor = (double)prop.Value.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// int.MinValue marks that no value was read. A null stored value yields false.
        /// </summary>
        public bool tryGetTransmissionPower(IContent content, out int transPow)
        {
            transPow = int.MinValue;
            IProperty<int?> prop;
            // Unlike major and minor, a null value here is rejected by the HasValue check, with no
            // exception thrown.
            if (TryGetProperty(content, TRANSMISSION_POWER_PROPERTY, out prop) && prop.Value.HasValue)
            {
                transPow = prop.Value.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Double.MinValue marks that no value was read. A null stored value yields false.
        /// </summary>
        public bool tryGetProximityDistance(IContent content, out double proxDist)
        {
            proxDist = Double.MinValue;
            IProperty<double?> prop;
            if (TryGetProperty(content, PROXIMITY_DISTANCE_PROPERTY, out prop) && prop.Value.HasValue)
            {
                proxDist = (double)prop.Value.Value;
                return true;
            }
            return false;
        }
    }
}
