/*
 * Deletes one named file, a list of files, or both, and returns the number of successful
 * deletions. Any exception is logged to the workflow output and the result is then 0.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Kernel.Content;
using System.ComponentModel;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX File Primitives")]
    public class DeleteFile : NativeActivity<int>, IUBIKActivity
    {
        public InArgument<List<string>> FileNames { get; set; }

        public InArgument<string> SingleFileName { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            int result = 0;
            List<string> fileNames = FileNames.Get(context);
            string singleName = SingleFileName.Get(context);

            try
            {
                // A null, empty or whitespace single name is skipped rather than attempted.
                if(!string.IsNullOrWhiteSpace(singleName))
                {
                    // The single file counts as 1 and each list deletion adds to it. For example,
                    // deleting the single file plus two of three listed files gives 3.
                    if(Utilities.TryDeleteFile(singleName))
                        result = 1;
                }

                if (fileNames != null && fileNames.Count > 0)
                {
                    foreach (string file in fileNames)
                    {
                        if (Utilities.TryDeleteFile(file))
                            result++;
                    }
                }
                this.Result.Set(context, result);
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogWorkflowOutput(-1, exc.Message, null, "DeleteFile");
                this.Result.Set(context, 0);
            }
        }
    }
}
