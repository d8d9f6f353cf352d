using System.Threading.Tasks;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Base of the global command handlers: the command stays as it is unless Update is overridden.
    /// </summary>
    public abstract class CommandHandlerBase<TCommandDefinition> : ICommandHandler<TCommandDefinition>
        where TCommandDefinition : CommandDefinition
    {
        public virtual void Update(Command command)
        {
        }

        public abstract Task Run(Command command);
    }
}
