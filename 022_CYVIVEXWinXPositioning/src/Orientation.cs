using CYVIVEX.WinX.Positioning.Interfaces;

namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Device orientation: the heading in degrees (0 is north, clockwise) and the rotation matrix
    /// it was taken from.
    /// </summary>
    public class Orientation : BaseLocation
    {
        /// <summary>
        /// No orientation is known yet.
        /// </summary>
        public static Orientation DefaultValue
        {
            get { return null; }
        }

        public Orientation(LocationSource source)
            : base(source)
        {
        }

        public double Heading { get; set; }

        public IMatrix Matrix { get; set; }

        public Orientation Clone()
        {
            return new Orientation(Source) { Heading = Heading, Matrix = Matrix };
        }
    }
}
