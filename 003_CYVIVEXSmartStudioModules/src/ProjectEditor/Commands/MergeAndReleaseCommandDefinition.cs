using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Commands
{
    [CommandDefinition]
    public class MergeAndReleaseCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// The menu system finds this definition by this string, so changing it breaks any command
        /// handler or key binding registered under the old name.
        /// </summary>
        public const string CommandName = "Project.MergeAndRelease";

        public override string Name
        {

            get
            {
                return CommandName;
            }
        }

        public override string Text
        {
            get
            {
                return "Merge and release";
            }
        }

        public override string ToolTip
        {
            get
            {
               
                return "Merge and release to Environment";
            }
        }

        public override Uri IconSource
        {
            get
            {
                // Pack URI into the CYVIVEX.SmartStudio assembly; the image must stay compiled
                // there as a Resource or the icon fails to load.
                return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/Merge.png");
            }
        }
    }
}
