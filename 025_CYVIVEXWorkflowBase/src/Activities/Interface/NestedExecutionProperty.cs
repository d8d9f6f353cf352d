/*
 * Execution property that holds one value of type T for each nestable activity, keyed by the
 * activity's ExecutionId. Values can be read and written by passing either the activity or its
 * Guid. Setting an id that is already stored replaces its value. A read for a missing id returns
 * default(T). The thread setup and cleanup hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Activities.Presentation.Toolbox;
using System.Activities.Validation;
using System.Activities.XamlIntegration;



namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    public class NestedExecutionProperty<T> : IExecutionProperty
    {
        public const string Name = "NestedExecutionProperty";

        /// <summary>
        /// Protected so derived properties such as XMLDocumentProperty can fill it directly in
        /// their constructors.
        /// </summary>
        protected Dictionary<Guid, T> m_executionInfos = new Dictionary<Guid, T>();

        public NestedExecutionProperty()
        {
        }

        public NestedExecutionProperty(IUBIKNestableActivity na, T info)
            : this()
        {
            SetExecutionInfo(na, info);
        }

 
        public void CleanupWorkflowThread()
        {
        }


        public T GetExecutionInfo(IUBIKNestableActivity na)
        {
            return GetExecutionInfo(na.ExecutionId);
        }


        public T GetExecutionInfo(Guid id)
        {
            T info;
            info = default(T);

            // A missing id returns default(T), for a reference type null, so callers cannot tell
            // an absent entry from one stored as null; TryGetExecutionInfo makes that distinction.
            if (TryGetExecutionInfo(id, out info))
            {
                return info;
            }
            else
                return default(T);
        }


        public void SetExecutionInfo(IUBIKNestableActivity na, T info)
        {
            SetExecutionInfo(na.ExecutionId, info);
        }

   
        public void SetExecutionInfo(Guid id, T info)
        {
            // The old entry is removed first because Dictionary.Add throws on a duplicate key;
            // this makes a repeated set replace the value.
            if (m_executionInfos.ContainsKey(id))
            {
                m_executionInfos.Remove(id);
            }
            m_executionInfos.Add(id, info);
        }

        public void SetupWorkflowThread()
        {
        }


        public bool TryGetExecutionInfo(IUBIKNestableActivity na, out T info)
        {
            return m_executionInfos.TryGetValue(na.ExecutionId, out info);
        }


        public bool TryGetExecutionInfo(Guid id, out T info)
        {
            return m_executionInfos.TryGetValue(id, out info);
        }
    }
}
