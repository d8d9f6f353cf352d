using System;

namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// A meta-class refers to the class it inherits from only by that class's Guid.
    /// </summary>
    public interface IMetaClassModel : IBaseModel
    {
        /// <summary>
        /// ID of the Inherit owner
        /// </summary>
        Guid InheritOwner { get; }

    }
}
