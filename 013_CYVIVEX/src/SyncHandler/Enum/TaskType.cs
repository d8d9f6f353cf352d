/*
 * Kinds of sync handler task, numbered 0 to 7: fetches, update, create, document load and save,
 * live values.
 */
namespace CYVIVEX.SyncHandler.Enum
{
    public enum TaskType
    {
        GetRootObjectTask = 0,
        GetInfrastructureTask = 1,
        GetContentLevelsTask = 2,
        UpdateTask = 3,
        CreateTask = 4,
        LoadDocumentTask = 5,
        SaveDocumentTask = 6,
        LiveValueTask = 7
    }
}
