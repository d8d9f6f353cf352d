namespace CYVIVEX.SmartModelling.UI.Menu
{
    using System;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using CYVIVEX.WPF.Gemini.Framework.Commands;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows;

    /// <summary>
    /// This view model is used to show contextual menu items.
    /// Items correspond to a command, which can be linked to a gesture.
    /// The command is available only when a declared object type is found
    /// in the current selection.
    /// </summary>
    public class ContextMenuViewModel: ExtendedPropertyChangedBase
    {
        //---------------------PROPERTIES-----------------------

        private Command _command;

        /// <summary>
        /// Command corresponding to this menu item.
        /// </summary>
        public CommandDefinitionBase Definition { get; set; }

        /// <summary>
        /// Targetable command used to execute this menu item.
        /// In the default case, is the same than the initial Command.
        /// This property is useful when menus are interpreted from plugins
        /// definitions, where commands are instanciated from the plugin 
        /// namespace.
        /// </summary>
        public TargetableCommand TargetableCommand { get; set; }

        /// <summary>
        /// Gesture assigned to this command.
        /// </summary>
        public string Gesture { get; set; }

        /// <summary>
        /// Types allowing this contextual menu item to be visible.
        /// </summary>
        public List<Type> RequiredTypes { get; set; }

        /// <summary>
        /// If true, this menu item will be only visible wwhen something is properly selected.
        /// </summary>
        public bool RequiresSelection { get; set; }

        /// <summary>
        /// The icon is rebuilt each time Command is set. A null command or an empty IconSource
        /// leaves the previous Icon in place.
        /// </summary>
        public Image Icon { get; set; }

        public Command Command
        {
            get { return _command; }
            set
            {                
                _command = value;
                LoadIcon();
            }
        }

        //-------------------------METHODS-------------------------------

        private void LoadIcon()
        {
            //thread safe way
            if (_command != null && _command.IconSource != null)
            {
                // Image and BitmapImage belong to the thread that creates them, so they are built
                // on the UI dispatcher. This lets Command be set from a background thread. Invoke
                // blocks until the icon exists, and it needs a running WPF Application.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // If IconSource cannot be loaded, BitmapImage throws, and the error reaches
                    // whoever set Command.
                    Icon = new Image() { Source = new BitmapImage(_command.IconSource) };
                }));
            }                        
        }
    }
}
