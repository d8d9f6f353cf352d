/*
 * Declares only the metadata of a command that selects the meta class a meta property is inherited
 * from: its name, menu text, tool tip and icon. It is marked as a selected-object command and
 * typed for SMMetaProperty through ISmartModelCommand.
 */
using System;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands
{
    /// <summary>
    /// The attribute marks this as a command on the selected object; the interface ties it to meta
    /// properties.
    /// </summary>
    [SelectedObjectCommandDefinition()]
    public class SelectOwningMetaClassCommandDefinition : CommandDefinition, ISmartModelCommand<SMMetaProperty>
    {
        /// <summary>
        /// Constant returned by Name.
        /// </summary>
        public const string CommandName = "Select.OwningMetaClass.InheritanceGraph";

        public override string Name
        {
            get
            {
                return SelectOwningMetaClassCommandDefinition.CommandName;
            }
        }

        public override string Text
        {
            get
            {
                return "Select Owning MetaClass";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Selects the MetaClass this MetaProperty is inherited from";
            }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Inheritance.png");
            }
        }
    }
}
