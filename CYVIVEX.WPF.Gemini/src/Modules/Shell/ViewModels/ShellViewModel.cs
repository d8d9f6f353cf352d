using System.ComponentModel.Composition;
using System.Threading;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels
{
    /// <summary>
    /// The studio's main window: conducts the open documents (one active at a time) and keeps the tool
    /// panels; the active layout item is the document or tool last activated.
    /// </summary>
    [Export(typeof(IShell))]
    public class ShellViewModel : Conductor<IDocument>.Collection.OneActive, IShell
    {
        private readonly BindableCollection<ITool> _tools = new BindableCollection<ITool>();
        private ILayoutItem _activeLayoutItem;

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

        public void ShowTool<TTool>() where TTool : ITool
        {
            ShowTool(IoC.Get<TTool>());
        }

        /// <summary>
        /// Adds the tool once, makes it visible and selected, and makes it the active layout item.
        /// </summary>
        public void ShowTool(ITool model)
        {
            if (!_tools.Contains(model))
                _tools.Add(model);
            model.IsVisible = true;
            model.IsSelected = true;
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
