/*
 * Identifies a data point by content, meta property and meta definition IDs; keys are equatable.
 */
using System;

namespace CYVIVEX.Library.LiveValues
{
    public interface ILiveValueKey : IEquatable<ILiveValueKey>
    {
        Guid ContentID { get; }

        Guid MetaPropertyID { get; }

        Guid MetaDefinitionID { get; }
    }
}
