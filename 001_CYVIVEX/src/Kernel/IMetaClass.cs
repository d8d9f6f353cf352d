using System;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// The meta class of a content object (implemented by the kernel's MetaClass).
    /// </summary>
    public interface IMetaClass
    {
        /// <summary>
        /// The UID of the meta class
        /// </summary>
        Guid UID { get; }
    }
}
