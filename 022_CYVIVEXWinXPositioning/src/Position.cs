namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Geographic position: latitude and longitude in degrees, altitude in metres.
    /// </summary>
    public class Position : BaseLocation
    {
        /// <summary>
        /// No position is known yet.
        /// </summary>
        public static Position DefaultValue
        {
            get { return null; }
        }

        public Position(LocationSource source)
            : base(source)
        {
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public Position Clone()
        {
            return new Position(Source) { Latitude = Latitude, Longitude = Longitude, Altitude = Altitude };
        }
    }
}
