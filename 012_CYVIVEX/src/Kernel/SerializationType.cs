namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Differnt Serialization Types.
  /// </summary>
  public enum SerializationType
  {
    /// <summary>
    /// Unspezified serialization Type
    /// </summary>
    undefined = 0,
    /// <summary>
    /// Serialization for reading object data.
    /// </summary>
    Read = 1,
    /// <summary>
    /// Serialization for updating object data data.
    /// </summary>
    Update = 2,
    /// <summary>
    /// Serializes an object an marks the object as checked out.
    /// </summary>
    CheckOut = 3,
    /// <summary>
    /// Releases a checked out serialized object.
    /// </summary>
    Release = 4,
    /// <summary>
    /// Loads a document object and includes the content (file system or binary field).
    /// </summary>
    DownloadDocument = 5
  }
}
