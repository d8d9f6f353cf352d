namespace CYVIVEX.Cloud
{
    /// <summary>
    /// A lightweight Cloud container object that is used to wrap native cloud blob container objects.
    /// It holds only the name of the container.
    /// </summary>
    public class AzureContainerDescriptor : CloudContainerDescriptorBase, ICloudContainerDescriptor
    {
        /// <summary>
        /// Holds only the container name; the manager lower-cases it when resolving the container.
        /// </summary>
        public AzureContainerDescriptor(string name)
            : base(name)
        {
        }
    }
}
