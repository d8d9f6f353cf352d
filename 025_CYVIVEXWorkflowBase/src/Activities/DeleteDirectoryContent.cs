/*
 * Deletes the top-level files that a shared utility selects from a directory by filter and the two
 * date arguments. It can also remove the directory itself, and returns how many deletions
 * succeeded. Any exception is logged to the workflow output and reported as 0.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Kernel.Content;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX File Primitives")]
    public class DeleteDirectoryContent : NativeActivity<int>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<string> Directory { get; set; }

        public InArgument<string> Filter { get; set; }

        public InArgument<DateTime> CreationTime { get; set; }

        public InArgument<DateTime> LastWriteTime { get; set; }
        public InArgument<bool> DeleteEmptyDirectory {get; set;}

        protected override void Execute(NativeActivityContext context)
        {
            int result = 0;
            string dir = Directory.Get(context);
            string filter = Filter.Get(context);
            // Unbound date arguments read as DateTime.MinValue. The dates and the filter are
            // passed to the utility unchanged.
            DateTime afterCreation = CreationTime.Get(context);
            DateTime afterWrite = LastWriteTime.Get(context);

            try
            {
                List<string> fileNames =
                     Utilities.ReadFilesFromDirectory(dir, filter, afterCreation, afterWrite, null,
                     SearchOption.TopDirectoryOnly);
                // If the utility returns null, nothing is deleted and Result is never set, so it
                // stays 0.
                if (fileNames != null)
                {
                    // delete all 
                    foreach (string file in fileNames)
                    {
                        if (Utilities.TryDeleteFile(file))
                            result++;
                    }
                    // Deleting the directory counts as one more success. For example, two of three
                    // files deleted plus the directory gives 4. The directory deletion is
                    // attempted even when some files could not be deleted.
                    if (DeleteEmptyDirectory.Get(context))
                    {
                        if (Utilities.TryDeleteDirectory(dir))
                            result++;
                    }
                    this.Result.Set(context, result);
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogWorkflowOutput(-1, exc.Message, null, "DeleteDirectoryContent");
                this.Result.Set(context, 0);
            }
        }
    }
}
