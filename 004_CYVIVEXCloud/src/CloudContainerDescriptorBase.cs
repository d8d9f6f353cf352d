/*
 * Abstract base for a cloud container descriptor that holds only a settable name given at
 * construction.
 */
using System;

namespace CYVIVEX.Cloud
{
    public abstract class CloudContainerDescriptorBase : ICloudContainerDescriptor
    {
        public virtual String Name
        {
            get;
            set;
        }

        public CloudContainerDescriptorBase(String name)
        {
            Name = name;
        }
    }

}
