using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.UpdateFromChangeNotification
{
    /// <summary>
    /// Treats two notifications about the same object (ID and META_ID) as duplicates, whatever
    /// their number, time or session.
    /// </summary>
    public class ChangeNotificationDuplicateDetector : IEqualityComparer<ChangeNotification>
    {
        public static readonly ChangeNotificationDuplicateDetector Instance = new ChangeNotificationDuplicateDetector();

        public bool Equals(ChangeNotification x, ChangeNotification y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return x.ID == y.ID && x.META_ID == y.META_ID;
        }

        public int GetHashCode(ChangeNotification obj)
        {
            return obj == null ? 0 : obj.ID.GetHashCode() ^ obj.META_ID.GetHashCode();
        }
    }
}
