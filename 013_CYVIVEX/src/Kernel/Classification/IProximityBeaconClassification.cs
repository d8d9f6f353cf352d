/*
 * Collectable classification reading a proximity beacon's UUID, its major and minor values as
 * longs, its position, propagation factor, transmission power and proximity distance. Its method
 * names start with a lower-case try, unlike the other classification interfaces here.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IProximityBeaconClassification : ICollectableClassification, IClassification
    {
        bool tryGetUUID(IContent content, out Guid uuid);
        bool tryGetMajor(IContent content, out long major);
        bool tryGetMinor(IContent content, out long minor);
        bool tryGetPosition(IContent content, out GeoInformation position);
        bool tryGetPropagationFactor(IContent content, out double propFactor);
        bool tryGetTransmissionPower(IContent content, out int transPow);
        bool tryGetProximityDistance(IContent content, out double proxDist);
    }
}
