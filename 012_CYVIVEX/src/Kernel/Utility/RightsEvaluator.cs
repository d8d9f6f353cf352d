/*
 * Works out which user groups may write to or read a content object's resource. The groups come
 * from the supergroup of the object's linked project, and GetUserGroups caches them per project
 * UID. EvalGroups filters them by a ';'-separated resource list held on each group. EvaluateRights
 * first grants Write, then grants Read to matching groups that do not already have Write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.Utility
{
    public static class RightsEvaluator
    {
        /// <summary>
        /// Guards every access to m_cache, which is shared by all callers.
        /// </summary>
        private static object cacheLock = new object();
        /// <summary>
        /// A group property equal to this value matches every resource.
        /// </summary>
        private const string ALL_RESSOURCES = "*";
        private const string WRIGHT_RIGHT_PROPERTY_NAME = "MP_WRIGHT_RIGHT";
        private const string READ_RIGHT_PROPERTY_NAME = "MP_READ_RIGHT";
        /// <param name="obj">Content Object</param>
        public static IEnumerable<CYVIVEX.Service.DTO.V240.GroupRight> EvaluateRights(ContentClass obj)
        {
            // output
            List<CYVIVEX.Service.DTO.V240.GroupRight> result = null;
            string res;
            if (obj != null && obj.TryGetValue("MP_RESOURCE", out res) && !string.IsNullOrEmpty(res))
            {
                var project = obj.GetLinkedObject("LK_REF_PROJ_NAVI") as ContentClass;
                if (project != null)
                {
                    CYVIVEXClassList<UserGroup> list = new CYVIVEXClassList<UserGroup>();

                    var writes = EvalGroups(project,res,WRIGHT_RIGHT_PROPERTY_NAME);
                    list.AddRangeUnique(writes);

                    result = new List<CYVIVEX.Service.DTO.V240.GroupRight>();
                    result.AddRange(CreateGroupRights(list, UserRights.Write));

                    var reads = EvalGroups(project, res, READ_RIGHT_PROPERTY_NAME);
                    foreach (var item in reads)
                    {
                        // Groups that already have Write are skipped, so Read never duplicates or
                        // downgrades them.
                        if (!list.Contains(item))
                        {
                            result.Add(CreateGroupRight(item, UserRights.Read));
                        }
                    }

                }
            }
            
            return result;
        }

        private static List<CYVIVEX.Service.DTO.V240.GroupRight> CreateGroupRights(CYVIVEXClassList<UserGroup> groups,UserRights right)
        {
            var result = new List<CYVIVEX.Service.DTO.V240.GroupRight>();
            if (groups != null)
            {
                foreach (var group in groups)
                {
                    result.Add(CreateGroupRight(group, right));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null group. Right is stored as the integer value of the enum.
        /// </summary>
        private static CYVIVEX.Service.DTO.V240.GroupRight CreateGroupRight(UserGroup group, UserRights right)
        {
            if (group != null)
            {
                return new CYVIVEX.Service.DTO.V240.GroupRight()
                {
                    GroupID = group.UID,
                    Right = (int)right
                };
            }
            return null;
        }

        /// <summary>
        /// Keyed by project UID. Nothing shown here removes entries, so changes to group membership
        /// after the first lookup are not picked up.
        /// </summary>
        private static Dictionary<Guid, CYVIVEXClassList<UserGroup>> m_cache = new Dictionary<Guid, CYVIVEXClassList<UserGroup>>();

        /// <summary>
        /// Returns the cached list object itself, so a caller that changes it changes the cache for
        /// everyone. A project without a supergroup caches an empty list. A null project returns
        /// null.
        /// </summary>
        public static CYVIVEXClassList<UserGroup> GetUserGroups(ContentClass project)
        {
            CYVIVEXClassList<UserGroup> list;
            if (project != null)
            {
                lock (cacheLock)
                {
                    if (!m_cache.TryGetValue(project.UID, out list))
                    {
                        var supergrp = project.GetLinkedObject("LK_SUPERGROUP") as UserGroup;
                        list = new CYVIVEXClassList<UserGroup>();
                        if (supergrp != null)
                        {
                            list.AddRangeUnique(supergrp.AllUserGroups());
                        }
                        m_cache.Add(project.UID, list);
                    }
                }
            }
            else
            {
                return null;
            }
            return list;
        }

        private static char[] SEPARATOR = new char[] { ';' };

        /// <summary>
        /// An empty resource matches every group of the project. Otherwise a group matches only if
        /// its property equals "*" or one of its ';'-separated parts equals the resource exactly.
        /// Parts are not trimmed and case is compared as is, so "R1; R2" does not match "R2".
        /// </summary>
        public static List<UserGroup> EvalGroups(ContentClass project, string ressource, string propName)
        {
            var result = new List<UserGroup>();
            if (project != null)
            {
                var all = RightsEvaluator.GetUserGroups(project);
                foreach (var item in all)
                {
                    bool flag = string.IsNullOrEmpty(ressource);
                    string ress;
                    if (!flag && item.TryGetValue(propName, out ress))
                    {
                        flag = !string.IsNullOrEmpty(ress);
                        if (flag)
                        {
                            flag = (ress == ALL_RESSOURCES);
                            if (!flag)
                            {
                                var elems = ress.Split(SEPARATOR);
                                if (elems != null)
                                {
                                    flag = elems.Contains(ressource);
                                }
                            }                            
                        }
                    }

                    if (flag)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }


    }
}
