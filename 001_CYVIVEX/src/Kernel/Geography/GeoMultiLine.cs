namespace CYVIVEX.Kernel.Geography
{
    using System.Collections.Generic;

    /// <summary>
    /// Several lines taken as one shape (MULTILINESTRING).
    /// </summary>
    public class GeoMultiLine : Geography
    {
        private readonly List<GeoLine> m_lines = new List<GeoLine>();

        /// <summary>
        /// The lines in the order they were added, as a new array.
        /// </summary>
        public GeoLine[] Lines()
        {
            return m_lines.ToArray();
        }

        public void AddLine(GeoLine line)
        {
            m_lines.Add(line);
        }
    }
}
