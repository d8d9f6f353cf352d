/*
 * Appends each message as a line to the file named by FileName, in a "Logs" subfolder of the
 * folder at Kernel.LogConfig.LogFolderContainerPath, creating the subfolder and file if they are
 * absent. A single-slot semaphore makes each write finish before the next one starts, and a failed
 * write goes to debug output instead of reaching the caller.
 */
using System;
using System.Diagnostics;
using System.Threading;
using PCLStorage;

namespace CYVIVEX.Kernel.Logging
{
    public abstract class FileLogger : Logger
    {
        protected const string DATETIME_FORMAT_STRING = "yyyy-MM-dd_HH-mm-ss";

        protected const string FILE_EXTENSION = ".log";

        public string FilePath { get; protected set; }

        private string fileName;
        protected string FileName
        {
            get { return fileName; }
            // The assigned name is passed through Kernel.FileUtils.GetValidFileName with " "
            // before it is stored, so the getter may return a different string than the one that
            // was set.
            set { fileName = Kernel.FileUtils.GetValidFileName(value, " "); }
        }


        SemaphoreSlim sema = new SemaphoreSlim(1);

        protected override async void WriteNewLine(string message)
        {
            if (message == null)
            {
                return;
            }

            // Waiting here, before any folder lookup, keeps concurrent calls from interleaving
            // their opens and appends on the same file.
            await sema.WaitAsync();
            try
            {
                    var root = await FileSystem.Current.GetFolderFromPathAsync(Kernel.LogConfig.LogFolderContainerPath);
                    var folder = await root.CreateFolderAsync("Logs", CreationCollisionOption.OpenIfExists);
                    var file = await folder.CreateFileAsync(FileName, CreationCollisionOption.OpenIfExists);

                    if (file != null)
                    {
                        await Kernel.FileUtils.WriteLineToFile(file, message, true);
                    }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Failed to write \"{0}\" into log file.", message);
                Debug.WriteLine(ex.ToString());
            }
            finally
            {
                // Released in finally so that a failed write does not leave later calls waiting
                // forever.
                sema.Release();
            }
        }
    }
}
