/*
 * Settable counts of a node's total children and document children.
 */
using System;

namespace CYVIVEX.Service.DTO.V250
{
    public interface IHierarchyInformation
    {
        Int32 TotalChildren { get; set; }
        Int32 DocumentChildren { get; set; }
    }
}
