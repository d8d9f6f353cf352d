/*
 * Abstract base for a cloud blob descriptor that only carries a settable name given at
 * construction.
 */
using System;

namespace CYVIVEX.Cloud
{
     public  abstract class CloudBlobDescriptorBase : ICloudBlobDescriptor
    {
  
        public virtual String Name {
            get;
            set;
        }

        public CloudBlobDescriptorBase(String name)
        {
            Name = name;
        }
    }
}
