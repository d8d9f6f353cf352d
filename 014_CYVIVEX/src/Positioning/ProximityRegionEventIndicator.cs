namespace CYVIVEX.Positioning
{
    /// <summary>
    ///  region_left indicates a left region
    ///  region_entered indicates a entered region 
    /// </summary>
    public enum ProximityRegionEventIndicator
    {
        /// <summary>
        /// Used as dictionary keys in RegionChanged, so each event carries at most one entered and
        /// one left region.
        /// </summary>
        region_entered,
        region_left
    }
}
