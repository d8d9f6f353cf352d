namespace CYVIVEX.MRO.Classification
{
    /// <summary>
    /// Defines the different states a <see cref="Task"/> can have
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// The <see cref="Task"/> is locked by another party
        /// </summary>
        Locked = 0,
        /// <summary>
        /// The <see cref="Task"/> is available / not yet locked
        /// </summary>
        Open,
        /// <summary>
        /// The <see cref="Task"/> has been reported to be finished
        /// </summary>
        Finished,
    }
}
