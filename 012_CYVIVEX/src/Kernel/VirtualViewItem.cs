using System;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A view item applied to one owner object: the node under which a view shows the children that
    /// the item finds for that owner.
    /// </summary>
    public class VirtualViewItem : ContentClass
    {
        public VirtualViewItem(CYVIVEXEnvironment environment, IViewItem viewItem, IACMCyvivexContent owner)
        {
            SetEnvironment(environment);
            ViewItem = viewItem;
            Owner = owner;
        }

        public virtual IViewItem ViewItem { get; private set; }

        public virtual IACMCyvivexContent Owner { get; private set; }

        public virtual CYVIVEXClassList<ContentClass> Children(bool fullBranchSync, IExtendedViewInformation viewInfo)
        {
            return ViewItem.Children(Owner, fullBranchSync, viewInfo);
        }

        public virtual CYVIVEXClassList<ContentClass> Children(bool fullBranchSync)
        {
            return Children(fullBranchSync, null);
        }

        public virtual MetaClass TargetMetaClass()
        {
            return ViewItem.TargetMetaClass();
        }

        /// <summary>
        /// Adds the child under the owner through the view item; false when the owner is no content object.
        /// </summary>
        public virtual bool AddElement(ContentClass child)
        {
            ContentClass owner = Owner as ContentClass;
            return owner != null && ViewItem.AddElement(owner, child);
        }

        public override string ToString()
        {
            return ViewItem != null ? ViewItem.ToString() : base.ToString();
        }
    }
}
