namespace CYVIVEX.Kernel.Geography
{
    /// <summary>
    /// A line through its points (LINESTRING).
    /// </summary>
    public class GeoLine : GeoFigure
    {
        public override GeographyType GeoType { get { return GeographyType.Line; } }

        protected override string GeographyName { get { return "LINESTRING"; } }
    }
}
