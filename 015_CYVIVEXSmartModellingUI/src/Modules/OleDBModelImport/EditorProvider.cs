/*
 * Registers the ".smmi" file type with the editor framework and supplies the model-import document
 * when the shell asks for a new one. Create returns the OleDBModelImportViewModel only while a
 * project is open. Otherwise it posts a message to the user whose action opens the IStartModule
 * document, and returns null. New and Open are empty, so documents of this type carry no content
 * from a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport
{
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
                // A fresh list is built on every get.
                List<EditorFileType> types = new List<EditorFileType>();
                types.Add(new EditorFileType("CYVIVEX Meta Model Import", ".smmi"));
                return types;
            }
        }

        public bool Handles(string path)
        {
            var extension = Path.GetExtension(path);
            // Path.GetExtension keeps the leading dot. The comparison is case-sensitive, so
            // "model.SMMI" is not handled.
            return extension == ".smmi";
        }

        public IDocument Create()
        {
            if (SmartModelerObjectService.CurrentProject != null)
                return IoC.Get<OleDBModelImportViewModel>();

            // The file type's name is passed as the message source. The attached action lets the
            // user jump to the start page from the message.
            SmartModelerUIService.PostSmartMessage(this, "Please open or create a project first!",
                SmartModelerUIService.SmartMessageItemType.Message, FileTypes.FirstOrDefault()?.Name, 0, 0,
                new Action(() => IoC.Get<IShell>().OpenDocument(IoC.Get<IStartModule>())));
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
