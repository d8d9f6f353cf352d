/*
 * Holds the state of one command for the views that bind to it. Each setter stores the value and
 * then raises a change notification for that property, even when the value is unchanged, so
 * bindings refresh on every assignment, for example from a handler's Update.
 */
using System;
using Caliburn.Micro;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// The state of a command shown in menus and toolbars: visible, enabled and checked, its text, tool
    /// tip and icon (taken from the definition until a handler changes them), and a free tag.
    /// </summary>
    public class Command : PropertyChangedBase
    {
        /// <summary>
        /// Fixed for the object's lifetime. The constructor reads from it at once, so a null
        /// definition throws there.
        /// </summary>
        private readonly CommandDefinitionBase _commandDefinition;
        /// <summary>
        /// A new command starts visible, enabled and unchecked.
        /// </summary>
        private bool _visible = true;
        private bool _enabled = true;
        private bool _checked;
        private string _text;
        private string _toolTip;
        private Uri _iconSource;

        public Command(CommandDefinitionBase commandDefinition)
        {
            _commandDefinition = commandDefinition;
            // Copied once. Later reads come from these fields, and the definition's getters are
            // not called again.
            _text = commandDefinition.Text;
            _toolTip = commandDefinition.ToolTip;
            _iconSource = commandDefinition.IconSource;
        }

        public CommandDefinitionBase CommandDefinition
        {
            get { return _commandDefinition; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; NotifyOfPropertyChange(() => Visible); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; NotifyOfPropertyChange(() => Enabled); }
        }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; NotifyOfPropertyChange(() => Checked); }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; NotifyOfPropertyChange(() => Text); }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; NotifyOfPropertyChange(() => ToolTip); }
        }

        public Uri IconSource
        {
            get { return _iconSource; }
            set { _iconSource = value; NotifyOfPropertyChange(() => IconSource); }
        }

        /// <summary>
        /// Unlike the other properties, Tag raises no notification, so bindings to it do not
        /// refresh.
        /// </summary>
        public object Tag { get; set; }
    }
}
