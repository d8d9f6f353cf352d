/*
 * Describes a named list of filter rules with a default flag and a file name.
 */
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    public interface IHierarchyFilterRulesProfile
    {
        string Name { get; set; }

        bool IsDefault { get; set; }

        List<IHierarchyFilterRule> Rules { get; set; }

        string FileName { get; set; }
    }
}
