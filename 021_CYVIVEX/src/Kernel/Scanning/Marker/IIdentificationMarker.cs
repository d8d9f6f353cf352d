using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    /// <summary>
    /// Interface which describes objects which can be recognized uniquely (eg. OCR, Barcode, RFID..)
    /// </summary>
    /// <typeparam name="T">Type of the object which identifies its marker type</typeparam>
    public interface IIdentificationMarker<T> : IMarker
    {
        /// <summary>
        /// which is stored in the object which recognizes the marker
        /// </summary>
        T ID { get; set; }
    }
}
