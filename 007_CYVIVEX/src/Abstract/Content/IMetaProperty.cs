/*
 * Declares the description of one property of a meta definition: identity, name, type, unit, order
 * and priority, lock status, formatting, an optional selective list, validation and visibility
 * flags, classifications, initial and default values, and an optional filter query. Every member
 * has a setter, so implementations are expected to be mutable.
 */
using System;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    public interface IMetaProperty
    {
        System.Guid UID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        PropertyTypes PropertyType { get; set; }
        string Unit { get; set; }
        int OrderID { get; set; }
        int Priority { get; set; }

        LockStatus Lockstatus { get; set; }

        string FormatString { get; set; }
        int IndexCount { get; set; }
        ISelectiveList SelectiveList { get; set; }
        bool NeedsValidation { get; set; }

        /// <summary>
        /// Represents a bitwise field (int) comparision with possible
        /// states 1 - Service, 2 - Client, 4 - Display
        /// </summary>
        int Visibility { get; set; }
        System.Guid[] Classifications { get; set; }

        DefaultValues InitialValues { get; set; }
        DefaultValues DefaultValues { get; set; }

        Guid? FilterQuery { get; set; }
    }
}
