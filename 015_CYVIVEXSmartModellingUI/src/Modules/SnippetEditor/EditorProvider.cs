/*
 * Registers the snippet editor with the editor framework for files with the .ucs extension.
 * FileTypes advertises this one type, and Handles matches a path by its extension. Create fetches
 * the snippet editor module from the container. New and Open cast the document they receive to
 * SnippetEditorViewModel and pass the work on to it. MenuDefinitions exports a menu entry for the
 * open snippet editor command in the code menu group.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor
{
    using Caliburn.Micro;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.CodeDom.Compiler;

    using CYVIVEX.WPF.Gemini.Framework;
    using CYVIVEX.WPF.Gemini.Framework.Menus;
    using CYVIVEX.WPF.Gemini.Framework.Services;
    using System.Threading.Tasks;
    using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;

    using System.IO;
    using CYVIVEX.SmartModelling.UI.Properties;
    using System.Resources;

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
                // A new one-element list is built on every read.
                List<EditorFileType> fileTypes = new List<EditorFileType>();
                fileTypes.Add(new EditorFileType("CYVIVEX C# Code", ".ucs"));
                return fileTypes;
            }
        }

        public bool Handles(string path)
        {
            var extension = Path.GetExtension(path);
            // The comparison is case-sensitive, so "a.UCS" gives ".UCS" and returns false; a path
            // with no extension gives an empty string and also returns false.
            return extension == ".ucs";
        }

        public IDocument Create()
        {
            return IoC.Get<ISnippetEditorModule>();
        }

        public async Task New(IDocument document, string name)
        {
            // The cast throws InvalidCastException unless the document, normally the one made by
            // Create, is a SnippetEditorViewModel.
            await ((SnippetEditorViewModel)document).New(name);
        }

        public async Task Open(IDocument document, string path)
        {
            await ((SnippetEditorViewModel)document).Load(path);
        }
    }

    /// <summary>
    /// Statically defines the menu items added by this module.
    /// </summary>
    public static class MenuDefinitions
    {
        #region Menu Items

        [Export]
        public static MenuItemDefinition OpenSnippetEditorMenuItem = new CommandMenuItemDefinition
            <Commands.OpenSnippetEditorCommandDefinition>(CYVIVEX.SmartModelling.UI.Modules.MenuDefinitions.SMMenuCodeGroup, 1);

        #endregion
    }
}
