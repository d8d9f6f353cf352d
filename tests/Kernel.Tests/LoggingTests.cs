/*
 * Checks three things about kernel logging: errors reach the error file in the log folder, the
 * error-log event carries the user, device and assembly, and an environment built without a data
 * factory reports version 0.0.0.0.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classes.Basic;
using CYVIVEX.Kernel.Logging;
using Serilog;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class LoggingTests
    {
        [Fact]
        public void LoggedErrorsAreWrittenToTheErrorFileOfTheLogFolder()
        {
            string folder = LoggerInitializer.Instance.LogRootPath;
            // A fresh GUID in the text lets the assertion find this run's entry among older ones
            // in the same file.
            string marker = "kernel test " + Guid.NewGuid();

            CYVIVEXKernel.LogError(4711, null, MethodBase.GetCurrentMethod(), marker);
            // Flushes and closes the Serilog logger so the entry is on disk before the file is
            // read.
            Log.CloseAndFlush();

            // Single requires exactly one file whose name starts with Error; if there are none or
            // several, the test fails.
            string errorFile = Directory.GetFiles(folder).Single(f => Path.GetFileName(f).StartsWith("Error"));
            Assert.Contains(marker, File.ReadAllText(errorFile));
        }

        // Error-log handlers receive logged exceptions with the user, device and assembly filled in.
        [Fact]
        public void ErrorLogHandlersReceiveLoggedExceptionsWithTheirFieldsFilledIn()
        {
            string user = null, device = null;
            AssemblyInformation assembly = null;
            LogEventHandler.ExceptionEventhandler handler = (sender, e) => { user = e.Data.UserName; device = e.Data.DeviceName; assembly = e.Data.Assembly; };
            LogEventHandler.Instance().OnErrorLog += handler;
            try
            {
                try { throw new InvalidOperationException("kernel test"); }
                catch (InvalidOperationException ex) { CYVIVEXKernel.LogException(4711, null, ex); }
            }
            finally
            {
                // The handler is detached in finally so it does not outlive the test, even if
                // logging throws.
                LogEventHandler.Instance().OnErrorLog -= handler;
            }

            Assert.Equal(new[] { System.Environment.UserName, System.Environment.MachineName }, new[] { user, device });
            Assert.NotNull(assembly);
        }

        // Log entries carry the database version; an environment without a data factory (as after
        // Terminate) reports a zero version.
        [Fact]
        public void AnEnvironmentWithoutDataFactoryHasAZeroDatabaseVersion()
        {
            Assert.Equal(new Version(0, 0, 0, 0), new CYVIVEXEnvironment(null, 0).DataBaseVersion);
        }
    }
}
