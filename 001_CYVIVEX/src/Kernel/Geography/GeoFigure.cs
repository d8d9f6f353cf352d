namespace CYVIVEX.Kernel.Geography
{
    using System.Collections.Generic;

    /// <summary>
    /// A shape given by an ordered list of points (line or polygon ring).
    /// </summary>
    public abstract class GeoFigure : Geography
    {
        private readonly List<GeoInformation> m_points = new List<GeoInformation>();

        /// <summary>
        /// The kind of shape.
        /// </summary>
        public abstract GeographyType GeoType { get; }

        /// <summary>
        /// The well-known-text keyword of the shape, e.g. POLYGON.
        /// </summary>
        protected abstract string GeographyName { get; }

        /// <summary>
        /// The points in the order they were added, as a new array.
        /// </summary>
        public GeoInformation[] Points()
        {
            return m_points.ToArray();
        }

        public void AddPoint(GeoInformation point)
        {
            m_points.Add(point);
        }

        /// <summary>
        /// Appends the points in their order.
        /// </summary>
        public void AddPoints(IEnumerable<GeoInformation> points)
        {
            m_points.AddRange(points);
        }

        public void ClearPoints()
        {
            m_points.Clear();
        }
    }
}
