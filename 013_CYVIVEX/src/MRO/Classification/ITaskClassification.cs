using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Task state is derived from one answer property.
    /// </summary>
    public interface ITaskClassification : IBaseMROClassification
    {
        /// <summary>
        /// Return a special property identified as the answer component of a task. (Examples for such an answer component:
        /// [MRO/Task.Quality] for a check task, or [MRO/Task.Measurement.Current] for a measurement task.)
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        IProperty TaskRelevantProperty(IContent task);

        /// <summary>
        /// Determine whether an MRO task has been completed. This depends on whether the answer component is set (not null/not empty).
        /// </summary>
        /// <param name="task"></param>
        /// <returns>true if the task is finished, false if it is not.</returns>
        bool TaskIsFinished(IContent task);

        /// <summary>
        /// Remove the answer component of the answer component property of the task.
        /// </summary>
        /// <returns>true if the operation was performed</returns>
        bool ResetTask(IContent task);
    }
}
