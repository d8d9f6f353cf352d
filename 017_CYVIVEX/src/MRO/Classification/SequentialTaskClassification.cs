/*
 * Classification for tasks that must be done in order. Each task carries an integer STATE and a
 * list of predecessor task IDs. IsTaskLocked combines these with the completion rule of whatever
 * task classification the kernel assigns to each task. Predecessor IDs are resolved to local
 * content objects one by one; if any cannot be resolved, the lookup fails and the task is treated
 * as locked.
 */
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
using System;
using System.Collections.Generic;

namespace CYVIVEX.MRO.Classification
{
    public class SequentialTaskClassification : TaskClassification, ISequentialTaskClassification
    {
        public static Guid GUID = new Guid("AAC6D6F6-7554-4FEF-B3D3-602B69F85B45");
        public const string STATE_PROPERTY_NAME = "STATE";
        public const string PREDECESSORIDS_PROPERTY_NAME = "PREDECESSOR_IDS";
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        /// <summary>
        /// Puts STATE and PREDECESSOR_IDS ahead of the inherited names, which keep their own order.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                List<string> properties = new List<string>();
                properties.Add(STATE_PROPERTY_NAME);
                properties.Add(PREDECESSORIDS_PROPERTY_NAME);
                properties.AddRange(base.PropertiesToPreload);
                return properties;
            }
        }

        public SequentialTaskClassification(string sessionId)
            : base(sessionId)
        {
        }

        /// <summary>
        /// Checks run in a fixed order. A task that is finished, by its kernel-assigned
        /// classification, is reported locked. An Open state unlocks the task. Otherwise the task
        /// is locked only while a predecessor is unfinished or cannot be resolved. A task with no
        /// predecessor property is unlocked, because that lookup succeeds with null. Example: state
        /// not Open and two predecessors, one unfinished, gives true; if both are finished, it
        /// gives false.
        /// </summary>
        public bool IsTaskLocked(IContent content)
        {
            if (Kernel.Kernel.ClassificationManager.GetTaskClassification((IWinXContent)content).TaskIsFinished(content))
            {
                return true;
            }
            // A missing or empty STATE goes on to the predecessor check instead of counting as
            // Open.
            TaskState state;
            if (this.TryGetTaskState(content, out state) && state == TaskState.Open)
            {
                return false;
            }
            IEnumerable<IWinXContent> predecessorObjects;
            if (TryGetTaskPredecessorObjects(content, out predecessorObjects))
            {
                if (predecessorObjects != null)
                {
                    foreach (var predecssor in predecessorObjects)
                    {
                        if (!Kernel.Kernel.ClassificationManager.GetTaskClassification(predecssor).TaskIsFinished(predecssor))
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casts the stored integer straight to TaskState; on false, state is left as Locked.
        /// </summary>
        private bool TryGetTaskState(IContent content, out TaskState state)
        {
            state = TaskState.Locked;
            IProperty<int?> taskState;
            if (TryGetProperty<int?>(content, STATE_PROPERTY_NAME, out taskState))
            {
                if (taskState.Value.HasValue)
                {
                    state = (TaskState)taskState.Value.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the property's IndexValues, whose entries are nullable and are checked later by
        /// TryGetTaskPredecessorObjects; predecessors stays null when the property is missing.
        /// </summary>
        public bool TryGetTaskPredecessorIds(IContent content, out IEnumerable<Guid?> predecessors)
        {
            predecessors = null;
            IProperty<Guid?> predecessorPropertyValue;
            if (TryGetProperty<Guid?>(content, PREDECESSORIDS_PROPERTY_NAME, out predecessorPropertyValue))
            {
                predecessors = predecessorPropertyValue.IndexValues;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true on success and also when there is no predecessor property, in which case
        /// the objects are null. It returns false only when an ID is null or matches no local
        /// content object, which IsTaskLocked reads as locked.
        /// </summary>
        public bool TryGetTaskPredecessorObjects(IContent content, out IEnumerable<IWinXContent> predecessorObjects)
        {
            predecessorObjects = null;
            IEnumerable<Guid?> predecessorIds;
            if (TryGetTaskPredecessorIds(content, out predecessorIds))
            {
                // Count() enumerates the IDs once to size the list before the loop enumerates them
                // again.
                List<IWinXContent> predecsssorObjects = new List<IWinXContent>(predecessorIds.Count());
                foreach (var predecessorId in predecessorIds)
                {
                    IWinXContent predecessorObject = predecessorId.HasValue ? Kernel.Kernel.DataProvider.GetLocalContentObject(predecessorId.Value) : null;
                    if (predecessorObject == null)
                    {
                        predecessorObjects = null;
                        return false;
                    }
                    predecsssorObjects.Add(predecessorObject);
                }
                predecessorObjects = predecsssorObjects;
                return true;
            }
            return true;
        }
    }
}
