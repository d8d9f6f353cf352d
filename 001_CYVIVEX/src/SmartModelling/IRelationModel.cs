using System;

namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// Both ends are held only as Guids, and Delete marks a soft delete.
    /// </summary>
    public interface IRelationModel
    {
        /// <summary>
        /// Parent side of the relation
        /// </summary>
        Guid Parent { get; }

        /// <summary>
        /// Child side of the relation
        /// </summary>
        Guid Child { get; }

        /// <summary>
        /// Stores if the relation should be soft deleted
        /// </summary>
        bool Delete { get; }
    }
}
