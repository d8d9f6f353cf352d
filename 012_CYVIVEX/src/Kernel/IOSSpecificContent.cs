namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Content that is valid only for some client operating systems.
    /// </summary>
    public interface IOSSpecificContent
    {
        /// <summary>
        /// The operating systems the content is valid for; null when it is valid for all.
        /// </summary>
        CYVIVEX.Service.DTO.V220.OSTypes[] ValidOSTypes();
    }
}
