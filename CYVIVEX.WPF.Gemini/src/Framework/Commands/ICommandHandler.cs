using System.Threading.Tasks;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Marks a command handler.
    /// </summary>
    public interface ICommandHandler
    {
    }

    /// <summary>
    /// Handles one command: Update sets its state (enabled, checked, text) before it is shown or run,
    /// Run does its work.
    /// </summary>
    public interface ICommandHandler<TCommandDefinition> : ICommandHandler
        where TCommandDefinition : CommandDefinition
    {
        void Update(Command command);

        Task Run(Command command);
    }
}
