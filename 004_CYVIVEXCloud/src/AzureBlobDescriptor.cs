namespace CYVIVEX.Cloud
{
    /// <summary>
    /// A lightweight cloud blob object that is used to wrap native cloud blob objects.
    /// </summary>
    public class AzureBlobDescriptor : CloudBlobDescriptorBase, ICloudBlobDescriptor
    {
        /// <summary>
        /// Holds only the blob name.
        /// </summary>
        public AzureBlobDescriptor(string name)
            : base(name)
        {
        }
    }
}
