using System;

namespace CYVIVEX.WinX.Library.LiveValues
{
    /// <summary>
    /// Describes the unique identifying key of a live value data point.
    /// </summary>
    public interface ILiveValueKey : IEquatable<ILiveValueKey>
    {
        /// <summary>
        /// A data point is identified by content, meta property and meta definition together.
        /// </summary>
        Guid ContentID { get; }
        Guid MetaPropertyID { get; }
        Guid MetaDefinitionID { get; }
    }
}
