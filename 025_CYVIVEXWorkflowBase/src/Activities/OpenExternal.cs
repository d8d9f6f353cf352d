/*
 * Opens a file with an external program and reports whether it finished within a timeout.
 * Non-executable files go through Process.Start with the file name and arguments. Files ending in
 * .exe are started directly, without the shell, in the given working directory or else in the
 * file's own directory. Any error, including a missing file, is logged to the workflow output and
 * yields false.
 */
using System;
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using System.IO;
using System.ComponentModel;
using CYVIVEX.Kernel;
using System.Diagnostics;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX File Primitives")]
    public class OpenExternal : NativeActivity<bool>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<string> FileName { get; set; }
        
        [DefaultValue("")]
        public InArgument<string> Arguments { get; set; }

        [DefaultValue("")]
        public InArgument<string> WorkingDirectory {get; set;}

        [DefaultValue(0)]
        public InArgument<int> TimeOutSec { get; set; }
        // do not neet to check "required":  it will be checked by the attribute parameters

        protected override void Execute(NativeActivityContext context)
        {
            string fileName = FileName.Get(context);
            string arguments = Arguments.Get(context);
            string workingDir = WorkingDirectory.Get(context);
            int timeout = TimeOutSec.Get(context);
            // Stays false unless a started process exits within the timeout, or a non-executable
            // file is handed off without a process being returned.
            bool normal = false;
            try
            {
                Process proc = null;
                FileInfo info = new FileInfo(fileName);
                if (info != null && info.Exists)
                {
                    // The extension test is case-insensitive, so .EXE and .Exe also take the
                    // executable path. For those files proc stays null at this point.
                    proc = (info.Extension.ToLower() != ".exe")
                    ? Process.Start(fileName, arguments)
                    : null;
                    if (proc != null)
                    {
                        // Process.Start can return null for the shell path (e.g. an
                        // already-running handler reuses a process); the document is then
                        // treated as handed off to that handler.
                        normal = proc.WaitForExit(timeout * 1000);  
                    }
                    else if (info.Extension.ToLower() == ".exe")
                    {
                        ProcessStartInfo start = new ProcessStartInfo(fileName);
                        start.Arguments = arguments;
                        start.UseShellExecute = false;
                        // An empty working directory falls back to the folder that contains the
                        // executable.
                        start.WorkingDirectory =
                            string.IsNullOrEmpty(workingDir) ? info.DirectoryName : workingDir;

                        start.Verb = "OPEN";

                        proc = Process.Start(start);
                        // The timeout is in seconds; for example, TimeOutSec 30 waits up to 30000
                        // ms. The default 0 returns at once and gives true only if the process has
                        // already exited.
                        normal = proc.WaitForExit(timeout * 1000);
                    }
                    else
                    {
                        // Reached only for a non-executable file whose start returned no process,
                        // and this counts as success.
                        normal = true;
                    }
                }
                else
                {
                  CYVIVEXKernel.LogWorkflowOutput(-1, 
                            string.Format("Failed to start '{0}'.  File not found or inaccessible.", fileName),
                           null, "OpenExternalDocument");
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogWorkflowOutput(-1,ex.Message + (ex.InnerException != null? " - " + ex.InnerException.Message : ""), null, "OpenExternalDocument");
            }

            this.Result.Set(context, normal);

        }
    }
}
