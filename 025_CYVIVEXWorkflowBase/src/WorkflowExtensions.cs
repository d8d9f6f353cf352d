/*
 * Support for the workflow's custom native activities. It provides a generic base class that
 * collects descendant activities by walking the activity tree, and a reflection-based list of the
 * activity types in this assembly, sorted by name.
 */
using System;
using System.Activities;
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Activities.Presentation.PropertyEditing;
using CYVIVEX.Kernel;

namespace CYVIVEX.WorkflowBase
{
    /// <summary>
    /// Base for custom native activities; derived types are picked up by
    /// CYVIVEXActivities.ActivityList through IUBIKActivity.
    /// </summary>
    public abstract class CYVIVEXNativeActivity<T> : NativeActivity<T>, IUBIKActivity
    {
        public CYVIVEXNativeActivity()
        {
        }

        private List<Activity> m_children;

        /// <summary>
        /// Returns every descendant in depth-first pre-order, or only those whose exact type is
        /// activityType, so subclasses are not matched. The activity itself is never included.
        /// </summary>
        protected List<Activity> GetChildActivities(Type activityType)
        {
            return GetChildActivities(this, activityType);
        }

        private List<Activity> GetChildActivities(Activity activity, Type activityType)
        {
            // The list is reset only on the root call and shared by the recursive calls, so each
            // top-level call returns a fresh list that the next call replaces in the field.
            if (activity == this)
            {
                m_children = new List<Activity>();
            }

            IEnumerator<Activity> enumerator = WorkflowInspectionServices.GetActivities(activity).GetEnumerator();
            if (activity != this)
            {
                if (activityType != null)
                {
                    if (activity.GetType() == activityType)
                        m_children.Add(activity);
                }
                else
                    m_children.Add(activity);
            }

            while (enumerator.MoveNext())
            {
                GetChildActivities(enumerator.Current, activityType);
            }
            return m_children;
        }
    }


    public static class CYVIVEXActivities
    {
        public static List<Type> ActivityList()
        {
            List<Type> res = new List<Type>();
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                // Interfaces derived from IUBIKActivity or IUBIKNestableActivity also qualify, and
                // so do abstract classes such as CYVIVEXNativeActivity.
                if (type.GetInterfaces().Any(x => typeof(IUBIKActivity).IsAssignableFrom(x) || typeof(IUBIKNestableActivity).IsAssignableFrom(x)))
                    res.Add(type);
            }
            // Ordered by simple type name using culture-sensitive string comparison.
            res.Sort((t1, t2) => t1.Name.CompareTo(t2.Name));
            return res;
        }
    }
 
}
