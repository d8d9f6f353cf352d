namespace CYVIVEX.WinX.SyncHandler.Enum
{
    /// <summary>
    /// Enum holding all tasks for the sync handler.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Each value has a matching completed event on ISyncHandlerDataProviderResponse.
        /// </summary>
        GetRootObjectTask,
        GetInfrastructureTask,
        GetContentLevelsTask,
        UpdateTask,
        CreateTask,
        LoadDocumentTask,
        SaveDocumentTask,
        LiveValueTask,

        // Names the sync handler (023) dispatches on.
        GetRootObjectsTask = GetRootObjectTask,
        GetLiveValuesTask = LiveValueTask
    }
}
