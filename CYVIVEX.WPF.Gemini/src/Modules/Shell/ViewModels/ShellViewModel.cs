using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using MainMenuDefinitions = CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions;

namespace CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels
{
    /// <summary>
    /// The studio's main window: conducts the open documents (one active at a time) and keeps the tool
    /// panels; the active layout item is the document or tool last activated. Its main menu and toolbars
    /// are built from the exported menu and toolbar definitions.
    /// </summary>
    [Export(typeof(IShell))]
    public class ShellViewModel : Conductor<IDocument>.Collection.OneActive, IShell
    {
        private readonly BindableCollection<ITool> _tools = new BindableCollection<ITool>();
        private ILayoutItem _activeLayoutItem;
        private ITool _activeTool;
        private IList<MenuItemViewModel> _mainMenu;
        private IList<ToolBarViewModel> _toolBars;

#pragma warning disable 649
        [ImportMany]
        private MenuDefinition[] _menus;

        [ImportMany]
        private MenuItemGroupDefinition[] _menuItemGroups;

        [ImportMany]
        private MenuItemDefinition[] _menuItems;

        [ImportMany]
        private ToolBarDefinition[] _toolBarDefinitions;

        [ImportMany]
        private ToolBarItemGroupDefinition[] _toolBarItemGroups;

        [ImportMany]
        private ToolBarItemDefinition[] _toolBarItems;
#pragma warning restore 649

        public ShellViewModel()
        {
            DisplayName = "CYVIVEX SmartStudio";
        }

        public IObservableCollection<IDocument> Documents
        {
            get { return Items; }
        }

        public IObservableCollection<ITool> Tools
        {
            get { return _tools; }
        }

        public IList<MenuItemViewModel> MainMenu
        {
            get { return _mainMenu ?? (_mainMenu = MenuItemViewModel.BuildMenuBar(MainMenuDefinitions.MainMenuBar, _menus, _menuItemGroups, _menuItems)); }
        }

        public IList<ToolBarViewModel> ToolBars
        {
            get { return _toolBars ?? (_toolBars = ToolBarViewModel.BuildToolBars(_toolBarDefinitions, _toolBarItemGroups, _toolBarItems)); }
        }

        public ILayoutItem ActiveLayoutItem
        {
            get { return _activeLayoutItem; }
            set
            {
                if (ReferenceEquals(_activeLayoutItem, value))
                    return;
                _activeLayoutItem = value;
                IDocument document = value as IDocument;
                if (document != null)
                    ActivateItemAsync(document, CancellationToken.None);
                NotifyOfPropertyChange(() => ActiveLayoutItem);
            }
        }

        /// <summary>
        /// The tool the tool panel shows: the one last shown (or picked by its tab, which makes it the active
        /// layout item), whichever document is active.
        /// </summary>
        public ITool ActiveTool
        {
            get { return _activeTool; }
            set
            {
                if (ReferenceEquals(_activeTool, value))
                    return;
                _activeTool = value;
                NotifyOfPropertyChange(() => ActiveTool);
                if (value != null)
                    ActiveLayoutItem = value;
            }
        }

        /// <summary>
        /// The document the conductor activates (also by its tab) becomes the active layout item.
        /// </summary>
        protected override void OnActivationProcessed(IDocument item, bool success)
        {
            base.OnActivationProcessed(item, success);
            if (success)
                ActiveLayoutItem = item;
        }

        public void ShowTool<TTool>() where TTool : ITool
        {
            ShowTool(IoC.Get<TTool>());
        }

        /// <summary>
        /// Adds the tool once, makes it visible and selected, the tool panel's tool and the active layout item.
        /// </summary>
        public void ShowTool(ITool model)
        {
            if (!_tools.Contains(model))
                _tools.Add(model);
            model.IsVisible = true;
            model.IsSelected = true;
            ActiveTool = model;
            ActiveLayoutItem = model;
        }

        /// <summary>
        /// Opens (or re-activates) the document and makes it the active layout item.
        /// </summary>
        public void OpenDocument(IDocument model)
        {
            ActiveLayoutItem = model;
        }

        public void CloseDocument(IDocument document)
        {
            DeactivateItemAsync(document, true, CancellationToken.None);
            if (ReferenceEquals(_activeLayoutItem, document))
            {
                _activeLayoutItem = ActiveItem;
                NotifyOfPropertyChange(() => ActiveLayoutItem);
            }
        }
    }
}
