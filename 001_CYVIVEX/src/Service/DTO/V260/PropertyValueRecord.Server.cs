namespace CYVIVEX.Service.DTO.V260
{
    /// <summary>
    /// Server half of the value record (the other half is linked from the client contracts).
    /// </summary>
    public abstract partial class PropertyValueRecord
    {
        /// <summary>
        /// The first service version that knows the record type; records came with V260.
        /// </summary>
        internal virtual ServiceVersions SupportedSince
        {
            get { return ServiceVersions.V260; }
        }
    }
}
