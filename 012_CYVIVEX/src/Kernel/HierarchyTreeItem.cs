using System.Collections.Generic;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Objects of this class are designed to build a data structure where hierarchical relationships are stored.
    /// </summary>
    public class HierarchyTreeItem
    {
        /// <summary>
        /// object marker for updates
        /// </summary>
        public bool Processed { get; set; }

        #region properties
        private BaseClass m_item;
        /// <summary>
        /// object stored at the data structure position
        /// </summary>
        public virtual BaseClass ItemObject
        {
            get { return m_item; }
            set { m_item = value; }
        }

        private List<HierarchyTreeItem> m_childItems = new List<HierarchyTreeItem>();
        /// <summary>
        /// child items
        /// </summary>
        public virtual List<HierarchyTreeItem> Children
        {
            // Returns a fresh copy each call, so adding to the returned list never changes this
            // item; use AddChildItem instead.
            get { var childs = new List<HierarchyTreeItem>(); childs.AddRange(m_childItems); return childs; }
        }
        #endregion

        #region methods

        /// <summary>
        /// No null or duplicate check: the same item may be added several times and null children
        /// are kept.
        /// </summary>
        public virtual void AddChildItem(HierarchyTreeItem item)
        {
            m_childItems.Add(item);
        }

        /// <summary>
        /// Wraps the object in a new tree item with no children of its own and appends it to this
        /// item's children.
        /// </summary>
        public virtual void AddObjectAsChildItem(BaseClass obj)
        {
            HierarchyTreeItem item = new HierarchyTreeItem();
            item.ItemObject = obj;
            this.AddChildItem(item);
        }
        #endregion

    }

}
