using System;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Finds command definitions and keeps one command state and one routed WPF command per definition.
    /// </summary>
    public interface ICommandService
    {
        CommandDefinitionBase GetCommandDefinition(Type commandDefinitionType);

        Command GetCommand(CommandDefinitionBase commandDefinition);

        TargetableCommand GetTargetableCommand(Command command);
    }
}
