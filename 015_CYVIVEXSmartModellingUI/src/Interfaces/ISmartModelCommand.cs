namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    /// <summary>
    /// A command definition a worksheet or picker offers in its context menu besides its own
    /// command handlers (see SmartModelerUIService.GetContextCommands).
    /// </summary>
    public interface ISmartModelCommand
    {
    }

    /// <summary>
    /// A context command for selected objects of the model type T; commands marked with
    /// SelectedObjectCommandDefinition are offered only while such an object is selected.
    /// </summary>
    public interface ISmartModelCommand<T> : ISmartModelCommand
    {
    }
}
