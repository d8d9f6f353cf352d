/*
 * Registers, through MEF, an editor provider for the ".smmpx" file type. Handles matches a path by
 * its extension. Create returns a graph view model resolved from the Caliburn container, but only
 * while a current project exists. Otherwise it posts a message whose action opens the start
 * module, and returns null. New and Open have empty bodies, so this provider reads no content from
 * a file into a document.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using System.IO;
using System.Linq;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Interfaces;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph
{
    [Export(typeof(IEditorProvider))]
    public class EditorProvider : IEditorProvider
    {
        #region INITIALIZATION
        [ImportingConstructor]
        public EditorProvider() { }
        #endregion INITIALIZATION

        public IEnumerable<EditorFileType> FileTypes
        {
            get
            {
                List<EditorFileType> fileTypes = new List<EditorFileType>();
                fileTypes.Add(new EditorFileType("CYVIVEX [Graph] MetaProxyModel", ".smmpx"));
                return fileTypes;
            }
        }

        public bool Handles(string path)
        {
            string extension = Path.GetExtension(path);
            // The comparison is ordinal and case-sensitive, so "model.SMMPX" is not handled.
            // GetExtension keeps the leading dot, which is why the literal includes it.
            return extension == ".smmpx";
        }

        public IDocument Create()
        {
            if (CYVIVEX.SmartModelling.UI.Services.SmartModelerObjectService.CurrentProject != null)
                return IoC.Get<MetaProxyGraphViewModel>();

            // The message is labelled with the name of the first file type. Its callback opens the
            // start module in the shell when it is invoked. Callers of Create must cope with the
            // null returned next.
            SmartModelerUIService.PostSmartMessage(this, "Please open or create a project first!", SmartModelerUIService.SmartMessageItemType.Message, this.FileTypes.FirstOrDefault()?.Name, 0, 0, () => IoC.Get<IShell>().OpenDocument(IoC.Get<IStartModule>()));
            return null;
        }

        public async Task New(IDocument document, string name)
        {
        }

        public async Task Open(IDocument document, string path)
        {
        }


    }
}
