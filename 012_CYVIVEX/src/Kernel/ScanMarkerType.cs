namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Different types of markers that can be read by the scan device.
  /// </summary>
  public enum ScanMarkerType
  {
    /// <summary>
    /// Undefined is -1 so that the default value 0 stays a real marker type, Barcode.
    /// </summary>
    Undefined = -1,
    Barcode = 0,
    QRCode = 1,
    RFID = 2,
    Text = 3
  }
}
