namespace CYVIVEX.Kernel.Scanning.Marker
{
    /// <summary>
    /// Kind of marker that a scanned code stands for.
    /// </summary>
    public enum MarkerTypes
    {
        /// <summary>
        /// Markers which describes a location and/or geoinformations
        /// </summary>
        Location,
        /// <summary>
        /// Markers which can be unique identified (eg. Barcode, RFID, OCR..)
        /// </summary>
        Identification,
        /// <summary>
        /// Marker which autorizes an user (CYVIVEX Card)
        /// </summary>
        Authentication
    }

    /// <summary>
    /// Base of all scanned markers; Type decides which marker interface applies.
    /// </summary>
    public interface IMarker
    {
        /// <summary>
        /// Name of the tag
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Type of the URI
        /// </summary>
        MarkerTypes Type { get; }
    }
}
