/*
 * Declares three Gemini command definitions for the import worksheet: pick, analyze and import a
 * file. Each one supplies only static metadata: a fixed name, menu text, a tooltip and an icon
 * pack URI. Any behaviour must come from handlers bound to the same definition type. Analyze also
 * exports a keyboard shortcut so that pressing Enter triggers it.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands
{
    [CommandDefinition]
    public class ImportFileCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        /// <summary>
        /// Name returns this constant, so the identifier stays fixed. It shares the
        /// "OleDBModelImport." prefix with the Analyze and Pick definitions below.
        /// </summary>
        public const string CommandName = "OleDBModelImport.ImportFile";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Import"; }
        }

        public override string ToolTip
        {
            get { return "Imports the picked file"; }
        }

        /// <summary>
        /// The pack URI loads the image from the resources of the CYVIVEX.SmartModelling.UI
        /// assembly. The file must be built as a resource there.
        /// </summary>
        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/import.png"); }
        }
        #endregion
    }

    [CommandDefinition]
    public class AnalyzeFileCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        public const string CommandName = "OleDBModelImport.AnalyzeFile";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Analyze"; }
        }

        public override string ToolTip
        {
            get { return "Analyze the picked file"; }
        }

        public override Uri IconSource
        {
            // This URI resolves the same way as the import icon described above, so Validate.png
            // must also be built as a resource of that assembly.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Validate.png"); }
        }
        #endregion

        #region Keyboard short cut

        /// <summary>
        /// Binds bare Enter, with no modifier keys, to Analyze. The field is static and exported,
        /// so MEF collects the shortcut without creating an instance of the definition.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<AnalyzeFileCommandDefinition>(new KeyGesture(Key.Enter), CommandKeyboardShortcutFilter.Default);

        #endregion
    }

    [CommandDefinition]
    public class PickFileCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        public const string CommandName = "OleDBModelImport.PickFile";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Pick"; }
        }

        public override string ToolTip
        {
            get { return "Pick a file"; }
        }

        public override Uri IconSource
        {
            // Uses the Open.png image from the same resource folder as the other two icons.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Open.png"); }
        }
        #endregion
    }
}
