/*
 * Event arguments carrying one POI group content item, with equality and hashing based on that
 * item, so two arguments for the same group compare equal.
 */
using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library
{
    public class POIGroupEventItem : EventArgs
    {
        public IWinXContent POIGroup
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is POIGroupEventItem))
                return false;
            POIGroupEventItem other = (POIGroupEventItem)obj;
            // Two null groups are equal; otherwise the group's own Equals decides, matching the
            // hash below.
            if (this.POIGroup == null)
                return other.POIGroup == null;
            else
                return this.POIGroup.Equals((other).POIGroup);
        }

        public override int GetHashCode()
        {
            int result;
            result = 31 + (this.POIGroup == null ? 0 : POIGroup.GetHashCode());
            return result;
        }
    }
}
