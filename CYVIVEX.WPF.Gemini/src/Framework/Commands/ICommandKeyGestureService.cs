using System.Windows;
using System.Windows.Input;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Binds the exported keyboard shortcuts to a window and tells a command's primary gesture.
    /// </summary>
    public interface ICommandKeyGestureService
    {
        void BindKeyGestures(UIElement uiElement);

        KeyGesture GetPrimaryKeyGesture(CommandDefinitionBase commandDefinition);
    }
}
