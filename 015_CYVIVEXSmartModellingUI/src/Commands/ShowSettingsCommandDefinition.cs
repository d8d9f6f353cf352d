/*
 * Defines the settings, abort, clear and confirm commands, plus a class-only MEF metadata
 * attribute derived from CommandDefinitionAttribute. Each definition returns a constant Name and a
 * fixed text, tooltip and pack-URI icon. The Abort, Clear and Confirm classes each also export a
 * static CommandKeyboardShortcut through MEF; Settings exports none.
 */
namespace CYVIVEX.SmartModelling.UI.Commands
{
    using System;
    using System.ComponentModel.Composition;
    using CYVIVEX.WPF.Gemini.Framework.Commands;

    /// <summary>
    /// MetadataAttribute lets MEF read this attribute's properties as export metadata. It adds
    /// nothing to CommandDefinitionAttribute.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class SelectedObjectCommandDefinitionAttribute : CommandDefinitionAttribute { }

    [CommandDefinition]
    public class ShowSettingsCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so other code can refer to the command by its string without
        /// creating an instance.
        /// </summary>
        public const string CommandName = "SmartModelling.Settings";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Settings"; }
        }

        public override string ToolTip
        {
            get { return "Show settings"; }
        }

        public override Uri IconSource
        {
            // Pack URIs need the image compiled as a Resource in CYVIVEX.SmartModelling.UI. Renaming
            // the assembly or the file breaks the icon.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/settings.png"); }
        }
    }

    [CommandDefinition]
    public class AbortCommandDefinition : CommandDefinition
    {
        public const string CommandName = "SmartModelling.Abort";
        
        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Abort"; }
        }

        public override string ToolTip
        {
            get { return "Abort current operation"; }
        }

        public override Uri IconSource
        {
            // The same rule as for the settings icon applies: Stop.png must be compiled as a
            // Resource in this assembly.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Stop.png"); }
        }

        /// <summary>
        /// A static field initializer runs once when the type is initialized. MEF exports the
        /// result, which ties the Escape key to AbortCommandDefinition.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture =
            new CommandKeyboardShortcut<AbortCommandDefinition>(
                new System.Windows.Input.KeyGesture(System.Windows.Input.Key.Escape),
                5);
    }

    [CommandDefinition]
    public class ClearCommandDefinition : CommandDefinition
    {
        public const string CommandName = "SmartModelling.Clear";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Clear"; }
        }

        public override string ToolTip
        {
            get { return "Clear"; }
        }

        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Trash.png"); }
        }

        /// <summary>
        /// Unlike Abort and Confirm, this shortcut is exported with a null gesture, so no key is
        /// given for Clear.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture =
            new CommandKeyboardShortcut<ClearCommandDefinition>(
                null,
                5);
    }

    [CommandDefinition]
    public class ConfirmCommandDefinition : CommandDefinition
    {
        public const string CommandName = "SmartModelling.Confirm";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Confirm"; }
        }

        public override string ToolTip
        {
            get { return "Confirm changes to current Project"; }
        }

        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Checkmark.png"); }
        }

        /// <summary>
        /// Return is the key gesture that triggers Confirm.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture =
            new CommandKeyboardShortcut<ConfirmCommandDefinition>(
                new System.Windows.Input.KeyGesture(System.Windows.Input.Key.Return),
                5);
    }
}
