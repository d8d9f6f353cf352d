/*
 * Logger that appends each message as a line to FileName inside a Logs folder under the configured
 * log container path, opening the folder and the file if they already exist and creating them if
 * not. A one-slot semaphore lets only one write run at a time. Any exception is swallowed, and
 * because WriteNewLine is async void, callers neither wait for the write nor see its failure.
 */
using System;
using PCLStorage;
using System.Threading;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Logging
{
	public abstract class FileLogger : Logger
	{
		/// <summary>
		/// Single permit, so writes cannot interleave; the finally block releases it even when a
		/// step throws.
		/// </summary>
		SemaphoreSlim sema = new SemaphoreSlim (1);

		protected FileLogger ()
		{
		}

		#region implemented abstract members of Logger

		protected override async void WriteNewLine(string message)
		{
			if (message != null)
			{
				await sema.WaitAsync ();
				try
				{
					// create directory ---- LOG
					IFolder logFolder = await FileSystem.Current.GetFolderFromPathAsync(Kernel.LogConfig.LogFolderContainerPath);
					
					IFolder logsFolder = await logFolder.CreateFolderAsync("Logs", CreationCollisionOption.OpenIfExists);
					
					// create file – append
					IFile file = await logsFolder.CreateFileAsync(FileName, CreationCollisionOption.OpenIfExists);

					// write in file
					if (file != null)
						await Kernel.FileUtils.WriteLineToFile(file, message, true);
				}
				catch(Exception)
				{
				}
				finally
				{
					sema.Release ();
				}
			}
		}

		#endregion


		#region attributes

		protected const string DATETIME_FORMAT_STRING = "yyyy-MM-dd_HH-mm-ss";

		protected const string FILE_EXTENSION = ".log";

		private string fileName = null;
		#endregion


		#region properties
		public string FilePath {			
			get;
			protected set;
		}

		protected string FileName
		{
			get{ return fileName; }
			// Stored after passing through GetValidFileName with a space as the second argument,
			// so the name read back can differ from the one assigned.
			set{ fileName = Kernel.FileUtils.GetValidFileName (value, " "); }
		}
		#endregion
	}
}
