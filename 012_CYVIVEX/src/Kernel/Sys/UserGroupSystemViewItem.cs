/*
 * View item over the user-group system structure. Children of a user group are its logins, and the
 * parent of a group is its ParentGroup. Any other owner or child gives an empty list. Its identity
 * is the fixed SYSTEM_UID, it reuses RelationViewItem's system meta class as its own, and its
 * target meta class is that of UserGroup.
 */
using System;
using CYVIVEX.Service;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content.ACM.Sys;

namespace CYVIVEX.Kernel.Sys
{
    internal class UserGroupSystemViewItem : SystemViewItem
    {
        public UserGroupSystemViewItem(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        #region static part
        /// <summary>
        /// Fixed identity handed out through SystemUID, the same for every instance of this item.
        /// </summary>
        public static Guid SYSTEM_UID = new Guid("E46DA516-8AAD-4EF2-BD92-21096754ECE6");
        #endregion

        #region implementation abstract BaseClass
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return RelationViewItem.SystemMetaClass(environment);
        }
        #endregion
        #region overrides
        protected override Guid SystemUID
        {
            get { return SYSTEM_UID; }
        }

        public override MetaClass MetaClass
        {
            get
            {
                return UserGroupSystemViewItem.SystemMetaClass(this.Environment);
            }
        }
        #endregion

        public override MetaClass TargetMetaClass()
        {
            return UserGroup.SystemMetaClass(this.Environment);
        }

        protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollection(IACMCyvivexContent ownerObject)
        {
            // Only UserGroup owners have children here, namely all their logins converted to
            // contents. A null or other owner gets an empty, non-null list.
            if (null != ownerObject && ownerObject is UserGroup)
            {
                return ((UserGroup)ownerObject).AllLogins().ConvertToContents();
            }

            return new CYVIVEXClassList<ContentClass>();
        }

        protected override CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollection(IACMCyvivexContent childObject)
        {
            CYVIVEXClassList<ContentClass> result = new CYVIVEXClassList<ContentClass>();

            if (null != childObject && childObject is UserGroup)
            {
                // A group yields a one-element list holding its ParentGroup, and anything else
                // yields an empty list.
                result.Add(((UserGroup)childObject).ParentGroup);
            }

            return result;
        }

        public override bool IsDefinedForChildsEvaluation(IACMCyvivexContent owner)
        {
            // ContentClass owners must themselves be UserGroup instances. Any other
            // IACMCyvivexContent is checked by UserGroupSystemScope against this item's
            // environment.
            if (owner is ContentClass)
            {
                return null != owner && owner is UserGroup;
            }
            else
            {
                return owner != null && UserGroupSystemScope.IsUserGroupContentObject(this.Environment, owner);
            }
        }

        public override bool IsDefinedForParentsEvaluation(IACMCyvivexContent child)
        {
            return null != child && child is UserGroup;
        }
    }
}
