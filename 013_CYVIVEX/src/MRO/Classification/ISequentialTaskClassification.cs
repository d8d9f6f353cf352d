using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Tasks that wait for predecessor tasks.
    /// </summary>
    public interface ISequentialTaskClassification : ITaskClassification
    {
        /// <summary>
        /// Determine whether the content can be started if it is a check, inspection or measurement task, or whether
        /// the task still needs a predecessor task to be completed.
        /// </summary>
        /// <param name="content"></param>
        /// <returns>True if the task cannot be started because a pedecessor has not yet been finished.</returns>
        bool IsTaskLocked(IContent content);

        /// <summary>
        /// Determine the predecessor UIDs for the content.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="dependencies">List of UIDs of predecessor tasks, if the call was successful, otherwise null</param>
        /// <returns>True if the the dependency list could be successfully extracted from the content item</returns>
        bool TryGetTaskPredecessorIds(IContent content, out IEnumerable<Guid?> dependencies);

        /// <summary>
        /// Like TryGetTaskPredecessorIds but yields the loaded objects.
        /// </summary>
        bool TryGetTaskPredecessorObjects(IContent content, out IEnumerable<IWinXContent> dependencyObjects);
    }
}
