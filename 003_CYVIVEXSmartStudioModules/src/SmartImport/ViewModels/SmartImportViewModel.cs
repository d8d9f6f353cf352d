/*
 * A document that imports a model situation from a chosen file and opens it in a graph editor.
 * PickFile lets the user pick a file and resets CurrentSituation. StartImport then runs the import
 * on a worker thread and picks the importer by file extension. It updates Progress along the way
 * and sends the opening of the graph document back to the UI thread. ".xls" files become an
 * application graph and ".xml" files an inheritance graph; any other extension only moves Progress
 * to 100. IsBusy stops a second StartImport from starting while one is running.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

using Microsoft.Win32;

using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Common.Modules.Output;
using CYVIVEX.SmartModelling.DataExchange;

using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InstancesGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.AttributionModelling.Event;
using CYVIVEX.SmartModelling.UI.Modules.TableModelling.Event;
using CYVIVEX.SmartModelling.UI.Modules.TableModelling.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.SmartImport.ViewModels
{
    [Export(typeof(SmartImportViewModel))]
    public class SmartImportViewModel : Document
    {
        private string _fileName;
        private int _progress;

        private readonly IShell _shell;
        /// <summary>
        /// Used by imp_ImportEvent to write importer messages to the output pane.
        /// </summary>
        private CYVIVEX.SmartModelling.UI.Common.Modules.Output.IOutput _output;

        private CYVIVEX.SmartModelling.Common.Models.Situation _currentSituation;

        public override string DisplayName
        {
            get { return "Smart Import"; }
        }

        [ImportingConstructor]
        public SmartImportViewModel([Import] IShell shell, [Import] IOutput output)
        {
            _shell = shell;
            _output = output;
        }


        public void PickFile()
        {

            OpenFileDialog dlg = new OpenFileDialog();

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // A new empty situation replaces the previous result as soon as a file is picked,
                // before any import runs.
                CurrentSituation = new Situation();
                FileName = dlg.FileName;
            }
            
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                NotifyOfPropertyChange(() => FileName);
            }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                NotifyOfPropertyChange(() => Progress);
            }
        }

        public Situation CurrentSituation
        {
            get { return _currentSituation; }
            set
            {
                _currentSituation = value;
                NotifyOfPropertyChange(() => CurrentSituation);
            }
        }



        public bool IsBusy { get; set; }
        /// <summary>
        /// A call made while IsBusy is true returns at once with a completed task. IsBusy raises no
        /// change notification.
        /// </summary>
        public async Task StartImport()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                try
                {
                // Task.Run moves the importer's work off the UI thread. Progress and
                // CurrentSituation are set from the worker thread, and only creating and opening
                // the graph view models is sent back through Execute.OnUIThread.
                await Task.Run(() =>
                {
                    SmartModelImporter imp = null;

                    // If no file was picked, FileName is null and GetExtension returns null. Both
                    // importers are then skipped and Progress simply goes from 10 to 100.
                    var extension = System.IO.Path.GetExtension(FileName);
                    Progress = 10;

                    if (!string.IsNullOrEmpty(extension))
                    {
                        // Lower-casing makes ".XLS" match as well, but ".xlsx" does not match.
                        if (extension.ToLower() == ".xls")
                        {
                            imp = new OleDBSmartModelImporter(FileName, null);

                            Progress = 20;

                            Situation newSituation = imp.BuildSmartModelSituation();

                            CurrentSituation = newSituation;

                            Progress = 50;


                            // Creating the graph view model and opening it in the shell run on the
                            // UI thread because they create UI-bound objects.
                            Execute.OnUIThread(() =>
                            {
                            var tvm = IoC.Get<ApplicationGraphViewModel>();

                            // The worksheet is named after the file's base name; for example,
                            // "Plant.xls" gives "Plant.smapp".
                            tvm.WorksheetName = String.Format("{0}.smapp", System.IO.Path.GetFileNameWithoutExtension(FileName));
                            tvm.ShowSituation(newSituation, Source.Document);

                            IoC.Get<IShell>().OpenDocument(tvm);
                            });

                        }
                        // A separate if rather than else, but an extension can equal only one of
                        // the two strings, so at most one importer runs.
                        if (extension.ToLower() == ".xml")
                        {
                            imp = new ComosSmartModelImporter(FileName, "Comos", null);

                            Progress = 20;

                            Situation newSituation = imp.BuildSmartModelSituation();

                            CurrentSituation = newSituation;

                            Progress = 50;

                            Execute.OnUIThread(() =>
                            {
                            var tvm = IoC.Get<InheritanceGraphViewModel>();

                            // For example, "Plant.xml" gives the worksheet name "Plant.smmeta".
                            tvm.WorksheetName = String.Format("{0}.smmeta", System.IO.Path.GetFileNameWithoutExtension(FileName));
                            tvm.ShowSituation(newSituation, Source.Document);

                            IoC.Get<IShell>().OpenDocument(tvm);
                            });
                        }
                    }

                    Progress = 100;

                    IsBusy = false;
                });
                }
                finally
                {
                    // The finally clears IsBusy even when an importer throws; the exception then
                    // reaches the caller that awaits StartImport.
                    IsBusy = false;
                }
            }
        }

        private void imp_ImportProgress(object sender, ImportProgressEventArgs e)
        {
            // Copies an importer's reported progress into Progress, which notifies the bound view.
            Progress = e.Progress;
        }

        private void imp_ImportEvent(object sender, ImportEventArgs e)
        {
            // Writes each import event's text as one line to the output pane.
            _output.AppendLine(e.EventText);
        }

    }
}
