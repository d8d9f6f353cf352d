namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Source that publishes the location/position - not neccessarily refers to GPS!
    /// </summary>
    public enum LocationSource
    {
        /// <summary>Position is retrived from the orientation sensor</summary>
        OrientationSensor = 0,

        /// <summary>Position is retrived from the GPS sensor</summary>
        GPS,

        /// <summary>
        /// Undocumented source; the numeric value 2 depends on its place in this order.
        /// </summary>
        LLA,

        /// <summary>Position is retrived from triangulation services using Bluetooth beacons within close range</summary>
        BeaconProximity,

        /// <summary>The source does not exist</summary>
        NotValid
    }
}
