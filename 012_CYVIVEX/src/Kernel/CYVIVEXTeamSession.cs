/*
 * Models a mobile session shared by several logins on one device. The members are kept as
 * relations of the team-members system relation. Members reads them into a new list on each call,
 * and SetMembers brings the relations in line with a given list and then picks the main login.
 * Customizing hooks can choose the main login and add a validity check, and both are guarded so a
 * failing hook falls back to the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    public class CYVIVEXTeamSession : CYVIVEXMobileSession
    {
        public static Guid METACLASS_UID = new Guid("1E4BAE1B-8A83-46C2-91F8-83D183FD4AB6");

        public new const string TEAM = "TEAM";

        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            return metaClass != null ? metaClass.UID.Equals(METACLASS_UID) : false;
        }

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment != null ? environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID) : null;
        }

        /// <summary>
        /// Serializes reads and updates of the member relations. Members takes this lock again
        /// inside SetMembers, which works because a lock is reentrant.
        /// </summary>
        private object membersLock = new object();

        public virtual CYVIVEXClassList<Login> Members
        {
            get 
            {
                CYVIVEXClassList<Login> result = new CYVIVEXClassList<Login>();
                lock (membersLock)
                {
                    result.AddRangeUnique(RelatesTo(SystemObjects.SYSREL_TEAM_MEMBERS).OfType<Login>());
                }
                return result;
            }
        }

        public virtual void SetMembers(CYVIVEXClassList<Login> members)
        {
            if (members != null)
            {
                Relationship relationship = Environment.GetSystemRelation(SystemObjects.SYSREL_TEAM_MEMBERS);
                if (relationship != null)
                {
                    // Every current member starts in toRemove. A given member not found there gets
                    // a relation added, a given member found there is taken out, and whatever is
                    // left loses its relation. Example: current A, B and given B, C add C and
                    // remove A.
                    Dictionary<Guid, Login> toRemove = new Dictionary<Guid, Login>();
                    CYVIVEXClassList<Login> m = new CYVIVEXClassList<Login>();
                    lock (membersLock)
                    {
                        m.AddRangeUnique(members);
                        foreach (var it in Members)
                        {
                            if (!toRemove.ContainsKey(it.UID))
                            {
                                toRemove.Add(it.UID, it);
                            }
                        }
                        foreach (var it in members)
                        {
                            if (!toRemove.ContainsKey(it.UID))
                            {
                                AddRelation(relationship, it);
                            }
                            else
                            {
                                toRemove.Remove(it.UID);
                            }
                        }
                        foreach (var it in toRemove.Values)
                        {
                            RemoveRelation(relationship, it);
                        }
                    }
                    // The main login is evaluated again after every update of the members.
                    Login = EvaluateMainLogin();
                }
            }
        }

        protected Login EvaluateMainLogin()
        {
            Login login = null;
            var members = Members;
            if (members != null & members.Count > 0)
            {
                try
                {
                    // A custom login outside the team is ignored, and an exception from the hook
                    // is swallowed. In both cases the first member becomes the main login, and no
                    // members gives null.
                    login = EvaluateCustomMainLogin();
                    if (login != null && !members.Contains(login))
                    {
                        login = null;
                    }
                }
                catch (Exception)
                {
                }
                if (login == null)
                {
                    login = members[0];
                }
            }
            return login;
        }

        [MethodCustomizing(true)]
        protected virtual Login EvaluateCustomMainLogin()
        {
            return null;
        }

        public bool SessionIsValid(out string errorInfo)
        {
            errorInfo = null;
            try
            {
                if (Login != null)
                {
                    // With a main login the customizing hook decides. Any exception yields false.
                    return CustomSessionIsValid(out errorInfo);
                }
                else
                {
                    errorInfo = "Missing Main Login";
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        [MethodCustomizing(true)]
        protected virtual bool CustomSessionIsValid(out string errorInfo)
        {
            errorInfo = null;
            return true;
        }

        protected override string GetLoginName()
        {
            // Shown as TEAM followed by the members' text forms in brackets, joined by commas.
            return string.Format("{0} ({1})", TEAM, string.Join(",", Members));
        }
    }
}
