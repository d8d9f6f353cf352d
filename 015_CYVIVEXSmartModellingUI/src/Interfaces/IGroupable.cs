/*
 * Pairs a read-only list of groupable property view models with a replaceable list of grouped
 * ones.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using System.Collections.Generic;
    using CYVIVEX.SmartModelling.UI.Components;

    public interface IGroupable
    {
        List<GroupablePropertyViewModel> GroupableProperties { get; }

        List<GroupablePropertyViewModel> GroupedProperties { get; set; }
    }
}
