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
        GetLiveValuesTask = LiveValueTask,

        // Names the data provider (020) uses: the create task, and the document upload it holds
        // a place for while a document is copied.
        CreateNewContentOnServer = CreateTask,
        UpdateDocument = SaveDocumentTask
    }
}
