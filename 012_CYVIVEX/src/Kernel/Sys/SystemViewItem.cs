/*
 * Base for view items that show fixed system structures. The UID always comes from the subclass's
 * SystemUID and cannot be set. Adding or removing elements through such an item is refused with a
 * logged warning and a false result. Subclasses supply the system UID and decide which owners and
 * children the item evaluates.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel.Sys
{
    internal abstract class SystemViewItem : ViewItem, IViewItem
    {
        public SystemViewItem(CYVIVEXEnvironment environment)
        {
            // Passes the environment to SetEnvironment before any subclass constructor body runs.
            SetEnvironment(environment);
        }

        protected abstract Guid SystemUID
        {
            get;
        }

        public override Guid UID
        {
            get
            {
                return SystemUID;
            }
            // Any assignment throws NotSupportedException, so the identity stays the constant
            // SystemUID.
            internal set
            {
                throw new NotSupportedException("Setting of the Targetmetaclass is not allowed for a SystemViewItem");
            }
        }

        /// <summary>
        /// Subclasses report whether this item applies when collecting the children of owner.
        /// </summary>
        public abstract bool IsDefinedForChildsEvaluation(IACMCyvivexContent owner);

        /// <summary>
        /// Subclasses report whether this item applies when collecting the parents of child.
        /// </summary>
        public abstract bool IsDefinedForParentsEvaluation(IACMCyvivexContent child);

        /// <summary>
        /// System view items show fixed system structures; nothing can be added through them.
        /// </summary>
        public virtual bool AddElement(ContentClass owner, ContentClass child)
        {
            CYVIVEXKernel.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(), 22007, this, "Adding an element to a system ViewItem is not allowed.");
            return false;
        }

        /// <summary>
        /// System view items show fixed system structures; nothing can be removed through them.
        /// </summary>
        public virtual bool RemoveElement(ContentClass owner, ContentClass child)
        {
            CYVIVEXKernel.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(), 22008, this, "Removing an element from a system ViewItem is not allowed.");
            return false;
        }
    }
}
