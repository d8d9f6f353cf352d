using System;

namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// This contract is shared by meta-classes and meta-properties. UID identifies the model, and
    /// Delete marks a soft delete rather than a removal. InternationalDescriptions hold overloads
    /// of the plain Description.
    /// </summary>
    public interface IBaseModel
    {
        /// <summary>
        /// UID of the current meta model
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// Stores if the class should be soft deleted
        /// </summary>
        bool Delete { get; }

        /// <summary>
        /// Name of the meta-class
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Description of the meta-class
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Overload of the descriptions
        /// </summary>
        InternationalDescription[] InternationalDescriptions { get; }
    }
}
