namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Common base of positions and orientations: every reading carries the source that produced
    /// it, which decides whether the location manager accepts it under the current mode.
    /// </summary>
    public abstract class BaseLocation
    {
        protected BaseLocation(LocationSource source)
        {
            Source = source;
        }

        public LocationSource Source { get; set; }
    }
}
