/*
 * A property chosen for filtering, with description and level; only PropertyName affects
 * FilterHash.
 */
namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterSetting
    {
        public string PropertyName { get; set; }
        public string PropertyDescription { get; set; }
        public int Level { get; set; }
    }
}
