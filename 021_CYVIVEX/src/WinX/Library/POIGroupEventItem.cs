using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library
{
    /// <summary>
    /// Event data carrying one POI group; equality and hash follow that group.
    /// </summary>
    public class POIGroupEventItem : EventArgs
    {
        public IWinXContent POIGroup { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as POIGroupEventItem;
            if (other == null)
                return false;
            if (POIGroup == null)
                return other.POIGroup == null;
            return POIGroup.Equals(other.POIGroup);
        }

        public override int GetHashCode()
        {
            return 31 + (POIGroup == null ? 0 : POIGroup.GetHashCode());
        }
    }
}
