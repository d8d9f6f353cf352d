namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Status reported by the location manager or a location system, e.g. a system that failed to
    /// start.
    /// </summary>
    public class LocationStatus
    {
        public LocationStatus(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
