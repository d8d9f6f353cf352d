/*
 * Lazily caches command definitions by type, one Command per definition and one TargetableCommand
 * per Command. As a result, every menu item, toolbar item and shortcut that refers to the same
 * definition type shares one command state and one WPF command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// The command service over the exported command definitions.
    /// </summary>
    [Export(typeof(ICommandService))]
    public class CommandService : ICommandService
    {
        private readonly Dictionary<Type, CommandDefinitionBase> _commandDefinitionsLookup = new Dictionary<Type, CommandDefinitionBase>();
        private readonly Dictionary<CommandDefinitionBase, Command> _commands = new Dictionary<CommandDefinitionBase, Command>();
        private readonly Dictionary<Command, TargetableCommand> _targetableCommands = new Dictionary<Command, TargetableCommand>();
        /// <summary>
        /// The exported definitions, scanned only when a type is not yet in the lookup cache.
        /// </summary>
        private readonly CommandDefinitionBase[] _commandDefinitions;

        [ImportingConstructor]
        public CommandService([ImportMany] CommandDefinitionBase[] commandDefinitions)
        {
            _commandDefinitions = commandDefinitions;
        }

        public CommandDefinitionBase GetCommandDefinition(Type commandDefinitionType)
        {
            CommandDefinitionBase commandDefinition;
            if (!_commandDefinitionsLookup.TryGetValue(commandDefinitionType, out commandDefinition))
            {
                // Matches the exact runtime type, so a subclass of the requested type does not
                // match; the first exported instance of that type is used.
                commandDefinition = _commandDefinitions.FirstOrDefault(x => x.GetType() == commandDefinitionType);
                if (commandDefinition == null)
                    throw new InvalidOperationException("Command definition of type " + commandDefinitionType + " is not exported.");
                _commandDefinitionsLookup[commandDefinitionType] = commandDefinition;
            }
            return commandDefinition;
        }

        public Command GetCommand(CommandDefinitionBase commandDefinition)
        {
            Command command;
            if (!_commands.TryGetValue(commandDefinition, out command))
                command = _commands[commandDefinition] = new Command(commandDefinition);
            return command;
        }

        public TargetableCommand GetTargetableCommand(Command command)
        {
            TargetableCommand targetableCommand;
            if (!_targetableCommands.TryGetValue(command, out targetableCommand))
                targetableCommand = _targetableCommands[command] = new TargetableCommand(command);
            return targetableCommand;
        }
    }
}
