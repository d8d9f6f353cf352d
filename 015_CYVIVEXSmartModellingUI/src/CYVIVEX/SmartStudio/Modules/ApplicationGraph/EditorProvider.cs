/*
 * Lets the editor shell create application graph documents for paths ending in ".smapp". The shell
 * matches a file through FileTypes and Handles and then calls Create. Create refuses when no
 * project is current: it posts a message whose action opens the start module. Otherwise it returns
 * an ApplicationGraphViewModel resolved from the container.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using Caliburn.Micro;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartStudio.Modules.ApplicationGraph
{
    [Export(typeof(IEditorProvider))]
    public class EditorProvider : IEditorProvider
    {

        [ImportingConstructor]
        public EditorProvider()
        {

        }

        public IEnumerable<EditorFileType> FileTypes
        {
            get
            {
                var fileTypes = new List<EditorFileType>();
                fileTypes.Add(new EditorFileType("CYVIVEX [Graph] Application", ".smapp"));

                return fileTypes;
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "x.SMAPP" is rejected; a path without an
        /// extension gives an empty string and false.
        /// </summary>
        public bool Handles(string path)
        {
            var extension = Path.GetExtension(path);

            return extension == ".smapp";
        }

        public IDocument Create()
        {
            // Returning null tells the caller that no document was made, so callers of Create must
            // allow for it.
            if (SmartModelerObjectService.CurrentProject == null)
            {
                // The message's source name is the first file type's name, and the lambda opens
                // the start module's document when the message is acted on.
                SmartModelerUIService.PostSmartMessage(this, "Please open or create a project first!", SmartModelerUIService.SmartMessageItemType.Message, FileTypes.FirstOrDefault()?.Name, 0, 0,
               ()=>IoC.Get<IShell>().OpenDocument(IoC.Get<IStartModule>()));
                return null;

            }

            var doc = IoC.Get<ApplicationGraphViewModel>();
            return doc;
        }

        public async Task New(IDocument document, string name)
        {

        }

        public async Task Open(IDocument document, string path)
        {

        }
    }
}
