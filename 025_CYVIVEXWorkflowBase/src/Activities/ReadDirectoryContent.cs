/*
 * Lists the top-level files that a shared utility selects from a directory by filter and the two
 * date arguments. The list is returned in FileNames and its count in Result.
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
    public class ReadDirectoryContent : NativeActivity<int>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<string> Directory { get; set; }

        public InArgument<string> Filter { get; set; }

        public InArgument<DateTime> CreationTime { get; set; }

        public InArgument<DateTime> LastWriteTime { get; set; }

        public OutArgument<List<string>> FileNames { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            int result = 0;
            string dir = Directory.Get(context);
            string filter = Filter.Get(context);
            DateTime afterCreation = CreationTime.Get(context);
            DateTime afterWrite = LastWriteTime.Get(context);

            try
            {
                List<string> fileNames =
                     Utilities.ReadFilesFromDirectory(dir, filter, afterCreation, afterWrite, null,
                     SearchOption.TopDirectoryOnly);
                // FileNames is written even when the utility returns null, and Result is then 0.
                FileNames.Set(context, fileNames);
                if(fileNames != null)
                    result = fileNames.Count;
                this.Result.Set(context, result);
            }
            catch
            {
                // Any exception is swallowed without logging: Result becomes 0 and FileNames is
                // not written.
                this.Result.Set(context, 0);
            }
        }
    }
}
