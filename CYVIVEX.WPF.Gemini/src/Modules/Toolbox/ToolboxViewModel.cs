/*
 * Keeps the toolbox list in step with the shell's active document. On each change of the shell's
 * ActiveItem, it rescans the loaded assemblies for classes marked with ToolboxItemAttribute whose
 * document type fits the document. It builds a ToolboxItem for each match and sorts the items by
 * category, then name. The list is one collection refilled in place, so the bound view keeps the
 * same instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;

namespace CYVIVEX.WPF.Gemini.Modules.Toolbox
{
    /// <summary>
    /// The toolbox: lists the element types marked with ToolboxItemAttribute for the active document's
    /// type (or a base of it), ordered by category and name; the shell's toolbox follows the shell's
    /// active document.
    /// </summary>
    [Export(typeof(IToolbox))]
    public class ToolboxViewModel : Tool, IToolbox
    {
        private readonly BindableCollection<ToolboxItem> _items = new BindableCollection<ToolboxItem>();

        public ToolboxViewModel()
        {
            DisplayName = "Toolbox";
        }

        [ImportingConstructor]
        public ToolboxViewModel(IShell shell)
            : this()
        {
            ((INotifyPropertyChanged)shell).PropertyChanged += (s, e) =>
            {
                // Only ActiveItem changes matter; other shell notifications such as
                // ActiveLayoutItem are ignored, so showing a tool leaves the list as it was.
                if (e.PropertyName == "ActiveItem")
                    RefreshItems(shell.ActiveItem);
            };
            // The handler only sees later changes, so a document that is already active at
            // construction gets listed here.
            RefreshItems(shell.ActiveItem);
        }

        public IObservableCollection<ToolboxItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Fills the list for a document; an empty list for none.
        /// </summary>
        public void RefreshItems(IDocument document)
        {
            _items.Clear();
            if (document == null)
                return;

            Type documentType = document.GetType();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Types that failed to load come back as null in Types; the rest are kept, so
                    // one broken assembly does not end the scan.
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types)
                {
                    ToolboxItemAttribute attribute = type.GetCustomAttribute<ToolboxItemAttribute>(false);
                    // IsAssignableFrom accepts the document's own type and its bases or
                    // interfaces, so an item marked for a base document class appears for every
                    // derived document.
                    if (attribute != null && attribute.DocumentType.IsAssignableFrom(documentType))
                    {
                        _items.Add(new ToolboxItem
                        {
                            DocumentType = attribute.DocumentType,
                            Name = attribute.Name,
                            Category = attribute.Category,
                            IconSource = attribute.IconSource != null ? new Uri(attribute.IconSource) : null,
                            ItemType = type
                        });
                    }
                }
            }

            // ToList copies the sorted items before Clear; a lazy query over the cleared list
            // would yield nothing.
            var sorted = _items.OrderBy(i => i.Category).ThenBy(i => i.Name).ToList();
            _items.Clear();
            _items.AddRange(sorted);
        }
    }
}
