/*
 * Lets the shell create, start and open ".smp" project documents while keeping one current
 * project. Create asks ProjectLifeCycleHandler for a view model, which is either a fresh one after
 * the open project is closed, or the existing project when the user refuses to close it. New shows
 * a save dialog when the name is missing or untitled and saves at once, or closes the document if
 * the dialog is cancelled. Open loads the file unless the document is the kept current project.
 * Closing a project first closes every project-dependent document, then clears the project's
 * models and both current-project references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;

using Caliburn.Micro;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Services;

using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

namespace CYVIVEX.SmartStudio.Modules.ProjectView
{
    /// <summary>
    /// Handles CYVIVEX project files (.smp). The shell calls Create first, then either New or Open
    /// on the returned document.
    /// </summary>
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
                // A new one-entry list is built on each read.
                var list = new List<EditorFileType>();
                list.Add(new EditorFileType("CYVIVEX Project", ".smp"));
                return list;
            }
        }

        public bool Handles(string path)
        {
            var extension = Path.GetExtension(path);
            // The comparison is case-sensitive, so "Model.SMP" is not handled. A path with no
            // extension yields an empty or null extension and returns false.
            return extension == ".smp";
        }

        public IDocument Create()
        {
            ProjectViewModel pvm;
            // The bool result is not used here; pvm is either a new view model or the current
            // project kept after the user declined.
            ProjectLifeCycleHandler.CreateProjectViewModel(out pvm);
            
            return pvm;
        }


        public Task New(IDocument document, string name)
        {
            var pvm = document as ProjectViewModel;

            // When Create returned the kept project, SmartModelerUIService.CurrentProject is still
            // set, so this call changes nothing.
            ProjectLifeCycleHandler.InitializeNewProject(pvm, name);
            

            return TaskUtility.Completed;
        }

        public Task Open(IDocument document, string path)
        {
            var pvm = document as ProjectViewModel;

            // The kept project is returned by Create when the user declines to close it; it is not reloaded.
            if (!ReferenceEquals(SmartModelerUIService.CurrentProject, pvm))
                ProjectLifeCycleHandler.LoadProject(pvm, path);
            
            
            return TaskUtility.Completed;
        }
    }


    /// <summary>
    /// Static helpers that keep the object service and the UI service pointing at the same single
    /// project.
    /// </summary>
    public class ProjectLifeCycleHandler
    {
        public static bool CreateProjectViewModel(out ProjectViewModel pvm)
        {
            // True means no project was open or the user agreed to close it; in both cases
            // CloseProject has already run.
            if (CheckForOpenProject())
            {
                pvm = new ProjectViewModel();
                // BuildUp fills the container's imports into this hand-made view model.
                IoC.BuildUp.Invoke(pvm);

                return true;
            }
            else
            {
                // The user declined, so the existing project is returned unchanged and reused as
                // the shell's document.
                if (SmartModelerUIService.CurrentProject != null)
                {
                    pvm = (ProjectViewModel)SmartModelerUIService.CurrentProject;
                    return false;
                }
                else
                    throw new Exception("Invalid project state: Project document open, but not set as Current Project in UIService.");
            }
        }
        
        /// <summary>
        /// Delegates to the view model; no check is made here that the file exists.
        /// </summary>
        public static void LoadProject(ProjectViewModel pvm, string filePath)
        {
            pvm.Load(filePath);
        }

        public static void InitializeNewProject(ProjectViewModel pvm, string filePath = null)
        {
            // Only acts when no project is current; otherwise the call is a no-op.
            if (SmartModelerUIService.CurrentProject == null)
            {
                // A name containing "Untitled", for example "Untitled.smp", is treated like no
                // name, so the user must choose a real path.
                if (filePath == null || filePath.Contains("Untitled"))
                {
                    Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
                    saveDialog.Filter = "SmartModeler Project (*.smp)|*.smp";
                    saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\CYVIVEX Projects";
                    // The default name joins the date and time parts without zero padding, then
                    // the user name. For example, hour 9 and minute 7 give "9h7".
                    saveDialog.FileName = String.Format("{0}{1}{2}_{3}h{4}_{5}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, Environment.UserName);

                    // Makes sure the default folder exists before the dialog opens in it;
                    // CreateDirectory does nothing if the folder already exists.
                    System.IO.Directory.CreateDirectory(saveDialog.InitialDirectory);

                    if (saveDialog.ShowDialog() == true)
                    {
                        filePath = saveDialog.FileName;
                    }
                    else
                    {
                        filePath = null;
                    }
                }

                if (filePath != null)
                {
                    // New followed by Save writes the project file straight away, so it exists on
                    // disk from the start.
                    pvm.New(filePath);
                    pvm.Save(filePath);   
                }
                else
                {
                    // Set before TryClose so the cancelled document closes without a confirmation
                    // prompt.
                    pvm.CloseWithoutAsking = true;
                    pvm.TryClose();
                }
            }
        }
        protected static bool CheckForOpenProject()
        {
            if (SmartModelerObjectService.CurrentProject != null)
            {
                System.Windows.MessageBoxResult res = System.Windows.MessageBox.Show("Are you sure you want to close the current project? Any unsaved changes will be lost!", "Close project " + SmartModelerObjectService.CurrentProject.Name, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);

                if (res == System.Windows.MessageBoxResult.Yes)
                {
                    CloseProject();
                    return true;
                }
                return false;
            }
            else
            {
                // Even with no project, CloseProject runs, closing dependent documents and
                // resetting both services.
                CloseProject();
                return true;
            }
        }
        public static void CloseProject()
        {
            // Dependent documents are closed before the models are removed and the references
            // cleared.
            CloseAllProjectDependencies();
            SmartModelerObjectService.RemoveAllModels(Source.Project);
            SmartModelerObjectService.CurrentProject = null;
            SmartModelerUIService.CurrentProject = null;
        }
        protected static void CloseAllProjectDependencies()
        {
            var shell = IoC.Get<IShell>();
            // Copied first because closing documents changes shell.Documents while the loop runs.
            var documentsList = new List<IDocument>(shell.Documents);
            foreach (var d in documentsList)
            {
                if (d is CYVIVEX.SmartModelling.UI.Interfaces.IProjectDependency)
                {
                    ((CYVIVEX.SmartModelling.UI.Interfaces.IProjectDependency)d).CloseWithoutAsking = true;
                    // CloseWithoutAsking was set just before, so the document closes without a
                    // prompt.
                    shell.CloseDocument(d);
                }
            }
        }
    }
}
