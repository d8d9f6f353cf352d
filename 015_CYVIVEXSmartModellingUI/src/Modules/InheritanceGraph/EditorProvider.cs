/*
 * Registers the inheritance graph as an editor for files ending in .smmeta by exporting itself as
 * an IEditorProvider. Handles matches a path by its extension alone. Create returns an
 * InheritanceGraphViewModel from the IoC container, but only while a project is open. Otherwise it
 * posts a message whose action opens the start module, and returns null. New and Open have empty
 * bodies, so nothing here initialises the returned document or loads it from the path.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph
{
    [Export(typeof(IEditorProvider))]
    public class EditorProvider : IEditorProvider
    {

        [ImportingConstructor]
        public EditorProvider()
        {
        }

        /// <summary>
        /// A new list is built on every get, so callers never share one instance. It always holds
        /// exactly one entry.
        /// </summary>
        public IEnumerable<EditorFileType> FileTypes
        {
            get
            {
                List<EditorFileType> types = new List<EditorFileType> {
                new EditorFileType("CYVIVEX [Graph] MetaModel", ".smmeta")};

                return types;
            }
        }

        public bool Handles(string path)
        {
            var extension = System.IO.Path.GetExtension(path);
             // The comparison is case-sensitive: "a.smmeta" matches, while "a.SMMETA" and a path
             // without any extension do not.
             return extension == ".smmeta";
        }

        public IDocument Create()
        {
            // CurrentProject is read at the moment of the call, and it alone decides between
            // returning a document and posting a prompt.
            if (SmartModelerObjectService.CurrentProject!= null)
            {
                     return IoC.Get<InheritanceGraphViewModel>();
            }
             else
            {
                // The message is tagged with the first file type's name, "CYVIVEX [Graph]
                // MetaModel".
                SmartModelerUIService.PostSmartMessage(this, "Please open or create a project first!",
                SmartModelerUIService.SmartMessageItemType.Message, FileTypes.FirstOrDefault()?.Name, 0, 0, 
                () => IoC.Get<IShell>().OpenDocument(IoC.Get<IStartModule>()));
                
                // With no open project the caller receives null instead of a document.
                return null;
            }
        }

        public async Task New(IDocument document, string name)
        {
            
        }

        public async Task Open(IDocument document, string path)
        {
        }
        
        
    }
}
