/*
 * Finds the object that handles a command and calls its Update or Run through reflection. The
 * active layout item is checked first, then the shell's active document, then the global handlers
 * collected at construction from every exported ICommandHandler. Callers pass the handler and
 * interface returned by GetCommandHandler on to Update or Run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Finds the handler of a command: the active document or tool when it implements the command's
    /// handler interface, else the global handler exported for it.
    /// </summary>
    [Export(typeof(CommandRouter))]
    public class CommandRouter
    {
        /// <summary>
        /// Keyed by closed ICommandHandler&lt;&gt; interface; when two handlers implement the same
        /// one, the one registered later overwrites the earlier.
        /// </summary>
        private readonly Dictionary<Type, object> _globalHandlers = new Dictionary<Type, object>();

        [ImportingConstructor]
        public CommandRouter([ImportMany] ICommandHandler[] globalCommandHandlers)
        {
            foreach (ICommandHandler handler in globalCommandHandlers)
            {
                // A handler implementing ICommandHandler<A> and ICommandHandler<B> is stored under
                // both keys.
                foreach (Type handlerInterface in HandlerInterfaces(handler.GetType()))
                    _globalHandlers[handlerInterface] = handler;
            }
        }

        private static IEnumerable<Type> HandlerInterfaces(Type type)
        {
            return type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICommandHandler<>));
        }

        /// <summary>
        /// The handler object and its handler interface for the definition, or null when nothing handles
        /// it.
        /// </summary>
        public object GetCommandHandler(CommandDefinitionBase commandDefinition, out Type handlerInterface)
        {
            // Built from the definition's runtime type, so it equals the keys stored in
            // _globalHandlers.
            handlerInterface = typeof(ICommandHandler<>).MakeGenericType(commandDefinition.GetType());

            IShell shell = IoC.Get<IShell>();
            object active = shell != null ? (object)shell.ActiveLayoutItem : null;
            // The focused layout item, document or tool, wins over the active document and over
            // global handlers.
            if (active != null && handlerInterface.IsInstanceOfType(active))
                return active;
            if (shell != null && shell.ActiveItem != null && handlerInterface.IsInstanceOfType(shell.ActiveItem))
                return shell.ActiveItem;

            object handler;
            return _globalHandlers.TryGetValue(handlerInterface, out handler) ? handler : null;
        }

        public void Update(Command command, object handler, Type handlerInterface)
        {
            // Reflection is used because the handler is only known as object here;
            // ICommandHandler<> declares a single Update.
            handlerInterface.GetMethod("Update").Invoke(handler, new object[] { command });
        }

        public Task Run(Command command, object handler, Type handlerInterface)
        {
            return (Task)handlerInterface.GetMethod("Run").Invoke(handler, new object[] { command });
        }
    }
}
