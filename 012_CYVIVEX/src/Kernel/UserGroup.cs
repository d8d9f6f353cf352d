/*
 * Represents a user group with a parent link, its logins and shared presets, all read through the
 * links, relations and references of the stored object. UserGroups and Logins return direct
 * entries only. AllUserGroups walks the groups recursively, and AllLogins combines this group's
 * logins with those of every group that AllUserGroups returns.
 */
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.ACM;

namespace CYVIVEX.Kernel
{
    public class UserGroup : RestrictedContent
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment != null ? environment.GetSystemMetaClass(SystemObjects.USERGROUP) : null;
        }

        /// <summary>
        /// A plain property held on this instance, not read from the object's stored properties.
        /// </summary>
        public virtual int ADMINRIGHTS { get; set; }

        public virtual UserGroup ParentGroup
        {
            get
            {
                BaseClass bc = GetLinkedObject(SystemStrings.PARENT_USERGROUP);
                // A linked object of another type reads as null.
                return bc != null && bc is UserGroup ? (UserGroup)bc : null;
            }
            set
            {
                SetLinkedObject(SystemStrings.PARENT_USERGROUP, value);
            }
        }

        public virtual CYVIVEXClassList<UserGroup> UserGroups()
        {
            CYVIVEXClassList<UserGroup> result = new CYVIVEXClassList<UserGroup>();
            MetaClass mc = UserGroup.SystemMetaClass(Environment);
            if (mc != null)
            {
                // Direct groups are the user groups among the objects that reference this one,
                // with duplicates dropped.
                foreach (var it in ReferencedByObjects(mc))
                {
                    if (it is UserGroup ug)
                    {
                        result.AddUnique(ug);
                    }
                }
            }
            return result;
        }

        public virtual CYVIVEXClassList<UserGroup> AllUserGroups()
        {
            CYVIVEXClassList<UserGroup> result = new CYVIVEXClassList<UserGroup>();
            CYVIVEXClassList<UserGroup> userGroups = UserGroups();
            if (userGroups != null && userGroups.Count > 0)
            {
                foreach (var userGroup in userGroups)
                {
                    // Depth first: each direct group is followed by its own descendants, and
                    // descendants already present are not added again. Example: this group with B
                    // below it and C below B gives B, C.
                    result.Add(userGroup);
                    CYVIVEXClassList<UserGroup> children = userGroup.AllUserGroups();
                    if (children != null)
                    {
                        result.AddRangeUnique(children);
                    }
                }
            }
            return result;
        }

        public virtual CYVIVEXClassList<Login> Logins()
        {
            CYVIVEXClassList<Login> result = new CYVIVEXClassList<Login>();
            CYVIVEXClassList<RelationalObject> refs = RelatesTo(SystemObjects.RELATION_USERGROUP_LOGIN);
            if (refs != null)
            {
                result.AddRangeUnique(refs.OfType<Login>());
            }
            return result;
        }

        public virtual CYVIVEXClassList<Login> AllLogins()
        {
            CYVIVEXClassList<Login> result = new CYVIVEXClassList<Login>();
            CYVIVEXClassList<Login> logins = Logins();
            if (logins != null && logins.Count > 0)
            {
                // This group's own logins come first, then the logins of all descendant groups,
                // each login once.
                result.AddRange(logins);
            }
            CYVIVEXClassList<UserGroup> userGroups = AllUserGroups();
            if (userGroups != null && userGroups.Count > 0)
            {
                foreach (var userGroup in userGroups)
                {
                    CYVIVEXClassList<Login> members = userGroup.Logins();
                    if (members != null)
                    {
                        result.AddRangeUnique(members);
                    }
                }
            }
            return result;
        }

        public virtual CYVIVEXClassList<SharedPreset> SharedPresets()
        {
            CYVIVEXClassList<SharedPreset> result = new CYVIVEXClassList<SharedPreset>();
            // Shared presets come from the user-group preset relation, and other object types in
            // it are skipped.
            result.AddRangeUnique(RelatesTo(SystemObjects.RELATION_USERGROUP_SHAREDPRESETS).OfType<SharedPreset>());
            return result;
        }
    }
}
