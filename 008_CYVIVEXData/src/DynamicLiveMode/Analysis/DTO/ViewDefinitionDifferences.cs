/*
 * Adds a hierarchy update flag to the per-property difference record.
 */
namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    public class ViewDefinitionDifferences : PropertyContainerDifferences
    {
        public bool HierarchyUpdate { get; set; }
    }
}
