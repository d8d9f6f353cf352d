using System.Collections.Generic;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.SyncHandler.Classes.TaskManagement
{
    /// <summary>
    /// Storage Object for local TaskInfos.
    /// </summary>
    /// <seealso cref="TaskInfo"/>
    public class TaskStorage
    {
        #region Fields

        private LinkedList<TaskInfo> m_openTasks;

        #endregion

        #region Public Properties

        public string DEBUG_ID { get; set; }

        #endregion

        #region Constructor

        public TaskStorage()
        {
            m_openTasks = new LinkedList<TaskInfo>();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the number of open tasks.
        /// </summary>
        public int RemainingTasks
        {
            get
            {
                lock (m_openTasks)
                    return m_openTasks.Count;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds a new task to the storage.
        /// </summary>
        /// <param name="task">Task to be added.</param>
        /// <param name="first">Puts the task at the front, so a retried task runs next.</param>
        public void AddTask(TaskInfo task, bool first = false)
        {
            lock (m_openTasks)
            {
                // Only one live value request is kept at a time. Any older one still queued is
                // dropped in favour of the new one.
                if (task is GetLiveValueTask)
                {
                    var listToRemove = new List<TaskInfo>();
                    foreach (TaskInfo t in m_openTasks)
                    {
                        if (t is GetLiveValueTask)
                            listToRemove.Add(t);
                    }
                    foreach (TaskInfo t in listToRemove)
                    {
                        m_openTasks.Remove(t);
                    }
                }
                // Appending at the end keeps the queue first-in-first-out, so tasks are
                // taken in the order they arrived.
                if (first)
                    m_openTasks.AddFirst(task);
                else
                    m_openTasks.AddLast(task);
            }
        }

        /// <summary>
        /// Gets the next task from the queue.
        /// </summary>
        /// <returns>The TaskInfo object.</returns>
        public TaskInfo GetNextTask()
        {
            lock (m_openTasks)
            {
                if (m_openTasks.Count > 0)
                {
                    TaskInfo task = m_openTasks.First.Value;
                    m_openTasks.RemoveFirst();
                    return task;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the task list.
        /// </summary>
        public void ClearTaskList()
        {
            lock (m_openTasks)
                m_openTasks.Clear();
        }
        #endregion
    }
}
