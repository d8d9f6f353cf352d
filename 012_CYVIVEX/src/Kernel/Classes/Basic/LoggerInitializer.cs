/*
 * Sets up the process-wide Serilog logger, Log.Logger, inside a private constructor that a static
 * field runs once per type. The constructor first reads the "LoggingConfiguration" name/value
 * section for rolling interval, retained file count and log folder. Each read falls back to a
 * default on a missing section, a blank or unusable value, or an exception. SetLogLevel then
 * applies the minimum level and mirrors it into LogEventHandler. All sinks write under the
 * resolved folder: the Verbose, Debug and Fatal sinks keep events of exactly that level, and the
 * others take their file name from an event property. The finalizer flushes Serilog.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.File;
using Serilog.Exceptions;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Kernel.Content;
using LogEventLevel = Serilog.Events.LogEventLevel;


namespace CYVIVEX.Kernel.Classes.Basic
{
    /// <summary>
    /// Helper class that initializes the logger with the right log root path.
    /// </summary>
    public sealed class LoggerInitializer
    {
        /// <summary>
        /// Initializing this field runs the whole constructor, so the logger is configured no later
        /// than the first read of Instance, and there is no separate setup call to make.
        /// </summary>
        private static readonly LoggerInitializer instance = new LoggerInitializer();

        /// <summary>
        /// Readonly, so only the constructor sets it: first to the default folder, then to whatever
        /// GetLogRootPathFromConfiguration returns if that call does not throw.
        /// </summary>
        private readonly string logRootPath = "";
        private readonly string defaultLogDir = "logs";
        private readonly string loggingConfigurationXmlTagName = "LoggingConfiguration";
        private readonly string logRootPathKeyName = "LogRootPath";
        private readonly string logLevelKeyName = "LogLevel";
        private readonly string retainedFileCountLimitKeyName = "RetainedFileCountLimit";
        /// <summary>
        /// Fallback for RetainedFileCountLimit when the section or value is missing, the value is
        /// below 1, or it is neither an integer nor the text "null".
        /// </summary>
        private readonly int defaultRetainedFileCount = 31;//Day rolling
        private readonly string rollingIntervalKeyName = "RollingInterval";

        private readonly string headerLine = "----------------------------------------";

        /// <summary>
        /// VerboseName, DebugName and FatalName are the file name prefixes of the level-filtered
        /// sinks; the Map sinks take their prefix from event properties instead.
        /// </summary>
        internal readonly string VerboseName = "Verbose";
        internal readonly string DebugName = "Debug";
        internal readonly string InformationName = "Information";
        internal readonly string WarningName = "Warning";
        internal readonly string AssertionName = "Assertion";
        internal readonly string SQLStatementName = "SQLStatement";
        internal readonly string CustomizingName = "Customizing";
        internal readonly string WorkflowName = "Workflow";
        internal readonly string ServiceName = "Service";
        internal readonly string ErrorName = "Error";
        internal readonly string FatalName = "Fatal";
        internal readonly string ExceptionName = "ExceptionError";
        /// <summary>
        /// Starts at Debug; among SetLogLevel's cases only "Verbose" assigns it, so any other
        /// configured level leaves it at Debug.
        /// </summary>
        internal LogEventLevel logEventLevel = LogEventLevel.Debug;

        /// <summary>
        /// Refers to the shared ContentLoggerHolder singleton; the constructor gives it a fresh
        /// ContentLogger and the finalizer drops this reference.
        /// </summary>
        private ContentLoggerHolder contentLoggerHolder;

        /// <summary>
        /// Gets the raw text writer of self-log messages
        /// </summary>
        private readonly TextWriter SelfLogDebugWriter=null;

        private LoggerInitializer()
        {
            // The ContentLogger is installed before any configuration is read, so it is in place
            // even if every later step fails.
            contentLoggerHolder = ContentLoggerHolder.Instance;
            contentLoggerHolder.MyContentLogger = new ContentLogger();

            // Each setting gets its default before its try block, so an exception while reading
            // the configuration, such as from a malformed config file, leaves the default in
            // place; the empty catch blocks rely on this.
            RollingInterval rollingInterval = RollingInterval.Day;
            try
            {
                rollingInterval = GetRollingIntervalFromConfiguration();
            }
            catch(Exception ex)
            {
            }
            // Stays 31 unless configuration says otherwise; a configured "null" makes it null,
            // which tells Serilog to keep all rolled files.
            int? retainedFileCountLimit = defaultRetainedFileCount;
            try
            {
                retainedFileCountLimit = GetRetainedFileCountLimitFromConfiguration();
            }
            catch (Exception ex)
            {
            }
            // The default is assigned first because only the directory work inside
            // GetLogRootPathFromConfiguration is guarded; a throw from ConfigurationManager
            // escapes it and would otherwise leave logRootPath empty.
            logRootPath = GetDefaultLogRootPath();
            try
            {
                logRootPath = GetLogRootPathFromConfiguration();
            }
            catch (Exception ex)
            {
            }
              
            // Any exception while building the logger is swallowed, leaving Log.Logger as it was
            // before this constructor ran.
            try
            {
                // The enrichers added further down apply to every event whatever their position in
                // the chain, which is how the Fatal and ExceptionLogName files get ThreadName,
                // ThreadId, MachineName, EnvironmentUserName, MemoryUsage and ExceptionDetail.
                // ProcessName, ProcessId, MainModule, FileVersionInfo, ExceptionMessage and
                // ExceptionType are filled only when the event carries those properties itself.
                // The ExceptionLogName sink opens its files with shared: true, so several
                // processes can append to the same file.
                LoggerConfiguration loggerConfiguration = new LoggerConfiguration();

                // The minimum level filters events before any sink sees them, so a sink's
                // restrictedToMinimumLevel can only narrow it further; with a configured
                // "Warning", the Verbose and Debug files receive nothing.
                loggerConfiguration = SetLogLevel(loggerConfiguration);

                // The Verbose, Debug and Fatal sub-loggers include only events of exactly that
                // level, so their restrictedToMinimumLevel of Verbose adds no filter. Every other
                // sink is a Map keyed on a property such as "ErrorLogName", whose value names the
                // file, with that sink's own level floor. Paths are root + "\\" + name + "-.log",
                // and Serilog puts the period stamp before the extension: with Day rolling, an
                // Error event carrying ErrorLogName "Orders" goes to Orders-yyyyMMdd.log. The
                // Information sink passes no retainedFileCountLimit, so Serilog's default applies
                // there.
                Log.Logger = loggerConfiguration.
                    Enrich.FromLogContext().

                    WriteTo.Logger(lc => lc.Filter.ByIncludingOnly(ll => ll.Level==LogEventLevel.Verbose)
                        .WriteTo.File(logRootPath + "\\" + VerboseName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Verbose,
                                      outputTemplate: headerLine + "{NewLine}" +
                                                      "[{Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}] " +
                                                      "{NewLine}{Message:lj}{NewLine}",
                                                      rollingInterval: rollingInterval,
                                                      retainedFileCountLimit: retainedFileCountLimit,
                                                      fileSizeLimitBytes: 1024 * 1024 * 1024)

              ).WriteTo.Logger(lc => lc.Filter.ByIncludingOnly(ll => ll.Level == LogEventLevel.Debug)
                        .WriteTo.File(logRootPath + "\\" + DebugName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Verbose,
                                      outputTemplate: headerLine + "{NewLine}" +
                                                      "[{Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}] " +
                                                      "{NewLine}{Message:lj}{NewLine}",
                                                      rollingInterval: rollingInterval,
                                                      retainedFileCountLimit: retainedFileCountLimit,
                                                      fileSizeLimitBytes: 1024 * 1024 * 1024)

              ).WriteTo

              .Map("InformationLogName", (InformationLogName, wt) => wt.File(logRootPath + "\\" + InformationLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Information,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                  " [{Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}]"
                                                                                  + "{NewLine} {Message:lj}{NewLine}",
                                                                  rollingInterval: rollingInterval)
                          )

              .WriteTo.Map("WarningLogName", (WarningLogName, wt) => wt.File(logRootPath + "\\" + WarningLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Warning,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                  "[{Timestamp:dd/MM/yyyy HH:mm:ss}]"
                                                                  + "{NewLine} {Message:lj}{NewLine}" +
                                                                                  " Extended Properties: {ExtendedProperties:j} {NewLine}",
                                      rollingInterval: rollingInterval,
                                      retainedFileCountLimit: retainedFileCountLimit)
                          )
                .WriteTo.Map("AssertionLogName", (AssertionLogName, wt) => wt.File(logRootPath + "\\" + AssertionLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Warning,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                  "[{Timestamp:dd/MM/yyyy HH:mm:ss}]"
                                                                  + " {NewLine}{Message:lj}{NewLine}" +
                                                                                  " Extended Properties: {ExtendedProperties:j} {NewLine}",
                                      rollingInterval: rollingInterval,
                                      retainedFileCountLimit: retainedFileCountLimit)
                          )

              .WriteTo.Map("SQLLogName", (SQLLogName, wt) => wt.File(logRootPath + "\\" + SQLLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Information,
                                                  outputTemplate: "{NewLine}" +
                                                                  "[{Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}]"
                                                                  + " {Message:lj}{NewLine}",
                                      rollingInterval: rollingInterval,
                                      retainedFileCountLimit: retainedFileCountLimit)
                          )
               .WriteTo.Map("CustomizingLogName", (CustomizingLogName, wt) => wt.File(logRootPath + "\\" + CustomizingLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Information,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                  " [{Timestamp:dd/MM/yyyy HH:mm:ss}]"
                                                  + "{NewLine} {Message:lj}{NewLine}",
                                      rollingInterval: rollingInterval,
                                      retainedFileCountLimit: retainedFileCountLimit)
                          )
               .WriteTo.Map("WorkflowLogName", (WorkflowLogName, wt) => wt.File(logRootPath + "\\" + WorkflowLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Information,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                  " [{Timestamp:dd/MM/yyyy HH:mm:ss}]"
                                                  + "{NewLine} {Message:lj}{NewLine}"+
                                                                  " MainModule: {MainModule}{NewLine}",
                                      rollingInterval: rollingInterval,
                                      retainedFileCountLimit: retainedFileCountLimit)
                          )

               .WriteTo.Map("ServiceLogName", (ServiceLogName, wt) => wt.File(logRootPath + "\\" + ServiceLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Information,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                " [{Timestamp:dd/MM/yyyy HH:mm:ss}]"
                                                  + "{NewLine}{NewLine}"
                                                                + "{Message:lj}"
                                                                +"{NewLine}{NewLine}"
                                                                +"Extended Properties: {ExtendedProperties:j}"+
                                                               "{NewLine}",
                                        rollingInterval: rollingInterval,
                                                retainedFileCountLimit: retainedFileCountLimit)
                          )

              .WriteTo.Map("ErrorLogName", (ErrorLogName, wt) => wt.File(logRootPath + "\\" + ErrorLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Error,
                                                  outputTemplate: headerLine + "{NewLine}" +
                                                                  "[{Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}]"
                                                  + "{NewLine} {Message:lj}{NewLine}",
                                          rollingInterval: rollingInterval,
                                          retainedFileCountLimit: retainedFileCountLimit)
                          )

              .WriteTo.Logger(lc => lc.Filter.ByIncludingOnly(ll => ll.Level == LogEventLevel.Fatal)
                        .WriteTo.File(logRootPath + "\\" + FatalName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Verbose,
                                      outputTemplate: "{NewLine}" + headerLine + "{NewLine}" +
                                                      "Timestamp: {Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}{NewLine}" +
                                                      " Message: {ExceptionMessage}{NewLine}" +
                                                      "An exception of type '{ExceptionType}' occurred and was caught."+"{NewLine}" + 
                                                      headerLine  + "{NewLine}" +
                                                      "[{Level:u}]" + "{NewLine}" +
                                                      "{Message:lj}" + "{NewLine}" +
                                                      "{Exception}" + "{NewLine}" +
                                                      "ProcessName: {ProcessName}" + "{NewLine}" +
                                                      "ProcessId: {ProcessId}" + "{NewLine}" +
                                                      "MainModule: {MainModule}" + "{NewLine}" +
                                                      "FileVersionInfo: {FileVersionInfo}" + "{NewLine}" +
                                                      "ThreadName: {ThreadName}" + "{NewLine}" +
                                                      "ThreadId: {ThreadId}" + "{NewLine}" +
                                                      "MachineName: {MachineName}" + "{NewLine}" +
                                                      "EnvironmentUserName: {EnvironmentUserName}" + "{NewLine}" +
                                                      "MemoryUsage: {MemoryUsage}" + "{NewLine}" +
                                                      "ExceptionDetail: {ExceptionDetail}" + "{NewLine}" 
                                                     ,

                            rollingInterval: rollingInterval,
                            retainedFileCountLimit: retainedFileCountLimit,
                             fileSizeLimitBytes: 1024 * 1024 * 1024)
              ) 
              .Enrich.WithThreadName()
              .Enrich.WithThreadId()
              .Enrich.WithMachineName()
              .Enrich.WithEnvironmentUserName()
              .Enrich.WithMemoryUsage()
              .Enrich.WithExceptionDetails()
              .WriteTo.Map("ExceptionLogName", (ExceptionLogName, wt) => wt.File(logRootPath + "\\" + ExceptionLogName + "-" + ".log", restrictedToMinimumLevel: LogEventLevel.Error,
                                      outputTemplate: "{NewLine}" + headerLine + "{NewLine}" +
                                                      "Timestamp: {Timestamp:dd/MM/yyyy HH:mm:ss.fffffff}{NewLine}" +
                                                      " Message: {ExceptionMessage}{NewLine}" +
                                                      "An exception of type '{ExceptionType}' occurred and was caught." + "{NewLine}" +
                                                      headerLine + "{NewLine}" +
                                                      "[{Level:u}]" + "{NewLine}" +
                                                      "{Message:lj}" + "{NewLine}" +
                                                      "{Exception}" + "{NewLine}" +
                                                      "ProcessName: {ProcessName}" + "{NewLine}" +
                                                      "ProcessId: {ProcessId}" + "{NewLine}" +
                                                      "MainModule: {MainModule}" + "{NewLine}" +
                                                      "FileVersionInfo: {FileVersionInfo}" + "{NewLine}" +
                                                      "ThreadName: {ThreadName}" + "{NewLine}" +
                                                      "ThreadId: {ThreadId}" + "{NewLine}" +
                                                      "MachineName: {MachineName}" + "{NewLine}" +
                                                      "EnvironmentUserName: {EnvironmentUserName}" + "{NewLine}" +
                                                      "MemoryUsage: {MemoryUsage}" + "{NewLine}" +
                                                      "ExceptionDetail: {ExceptionDetail}" + "{NewLine}"
                                                     ,

                            rollingInterval: rollingInterval,
                            retainedFileCountLimit: retainedFileCountLimit,
                             fileSizeLimitBytes: 1024 * 1024 * 1024,
                             shared:true)
              )   
              .Enrich.WithThreadName()
              .Enrich.WithThreadId()
              .Enrich.WithMachineName()
              .Enrich.WithEnvironmentUserName()
              .Enrich.WithMemoryUsage()
              .Enrich.WithExceptionDetails()

                .CreateLogger();

            }
            catch(Exception ex)
            {
            }           
        }

        /// <summary>
        /// Returns the single instance created by the static field; the first access triggers
        /// logger setup if the type has not been initialized yet.
        /// </summary>
        public static LoggerInitializer Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The folder every sink writes to, as resolved by the constructor: the configured folder
        /// when it passed validation, otherwise the default.
        /// </summary>
        public string LogRootPath
        {
            get
            {
                return logRootPath;
            }
        }


        /// <summary>
        /// Finds the directory of the entry assembly, or of the assembly whose method called this
        /// one when there is no entry assembly, from its CodeBase URI.
        /// </summary>
        private string GetAssemblyCodeBaseDirectory()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = Assembly.GetCallingAssembly();
            }

            string codeBase =
            assembly.CodeBase;

            // Remove possible preceeding 'file:///'
            string fileProtocolSchemeName = "file:///";
            int protocolSchemeNameIndex = codeBase.IndexOf(fileProtocolSchemeName);

            return Path.GetDirectoryName((protocolSchemeNameIndex < 0) ? codeBase : codeBase.Remove(protocolSchemeNameIndex, fileProtocolSchemeName.Length));

        }

        /// <summary>
        /// Returns the configured LogRootPath when it can be created and passes the write test,
        /// else the default folder; a missing or empty section or a blank value also yields the
        /// default. Only the directory work is inside try, so an exception from
        /// ConfigurationManager reaches the caller.
        /// </summary>
        private string GetLogRootPathFromConfiguration()
        {
            NameValueCollection configurationSection = ConfigurationManager.GetSection(loggingConfigurationXmlTagName) as NameValueCollection;

            if (configurationSection == null || configurationSection.Count == 0)
                return GetDefaultLogRootPath();

            // Get log root path string from config file
            string logRootPath = configurationSection[logRootPathKeyName];
            if (String.IsNullOrWhiteSpace(logRootPath))
                return GetDefaultLogRootPath();

            // Environment variables are expanded before the relative-path checks, so "%TEMP%\\app"
            // turns into the TEMP variable's value followed by \app.
            logRootPath = Environment.ExpandEnvironmentVariables(logRootPath);

            // Paths starting with "." or ".." are joined to the base folder without normalizing:
            // "..\logs" with base C:\app\bin becomes C:\app\bin\..\logs. The result no longer
            // starts with ".", so the second check does not join it again. Other relative paths
            // such as "logs" are left to resolve against the current working directory.
            if (logRootPath.StartsWith(".."))
            {
                logRootPath = Path.Combine(GetConfigurationFileDirectory(), logRootPath);
            }

            if(logRootPath.StartsWith("."))
            {
                logRootPath = Path.Combine(GetConfigurationFileDirectory(), logRootPath);
            }
            

            // Creates the folder, then checks that it is writable; any exception here, including
            // an IOException from the test file, falls back to the default folder, which is not
            // itself tested.
            try
            {
                if (!Directory.Exists(logRootPath))
                {
                    // If directory not exists make it
                    Directory.CreateDirectory(logRootPath);
                }

                if (!HasWriteAccessToFolder(logRootPath))
                {
                    return GetDefaultLogRootPath();
                }
            }
            catch (Exception ex)
            {
                return GetDefaultLogRootPath();
            }

            return logRootPath;
        }

        /// <summary>
        /// Checks write access by appending a probe file, reading it back, deleting it and
        /// confirming it is gone, then reading the folder's access control list. Only
        /// UnauthorizedAccessException yields false here; other exceptions reach
        /// GetLogRootPathFromConfiguration, which also falls back to the default.
        /// </summary>
        private bool HasWriteAccessToFolder(string folderPath)
        {
            string testContent = "This is a directory write test and should be deleted if everything went fine.";
            // The name has one-second resolution, as in
            // yyyyMMdd-HHmmss_Logging-DirectoryWriteTest.txt; if a file of that name already
            // exists, AppendAllText adds to it, the read-back no longer matches, and the method
            // returns false without deleting the file.
            string testLogFilePath = folderPath + "\\" + DateTime.Now.ToString("yyyyMMdd-HHmmss")+ "_Logging-DirectoryWriteTest.txt";
            try
            {
                System.IO.File.AppendAllText(testLogFilePath, testContent);

                string testLogContent = System.IO.File.ReadAllText(testLogFilePath);
                if (testContent != testLogContent)
                {
                    return false;
                }

                System.IO.File.Delete(testLogFilePath);
                if (System.IO.File.Exists(testLogFilePath))
                {
                    return false;
                }

                // Reading the access control list raises UnauthorizedAccessException when the
                // process may not read the folder's security settings, so an otherwise writable
                // folder then yields false.
                System.IO.FileSystemAclExtensions.GetAccessControl(new System.IO.DirectoryInfo(folderPath));

                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Path.GetDirectoryName on BaseDirectory strips only its trailing separator, so
        /// C:\app\bin\ gives C:\app\bin; without a trailing separator it would return the parent
        /// folder instead.
        /// </summary>
        private string GetConfigurationFileDirectory()
        {
            return Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
        }


        /// <summary>
        /// Default folder, for example C:\app\bin\logs; every fallback in the path lookup returns
        /// this.
        /// </summary>
        private string GetDefaultLogRootPath()
        {
            return Path.Combine(GetConfigurationFileDirectory(), defaultLogDir);
        }

        /// <summary>
        /// Maps the LogLevel value to both the Serilog minimum level and LogEventHandler's level so
        /// the two agree. Matching is exact and case-sensitive, so "information" falls to the
        /// default case and yields Debug.
        /// </summary>
        private LoggerConfiguration SetLogLevel(LoggerConfiguration loggerConfiguration)
        {
            try
            {
                NameValueCollection configurationSection = ConfigurationManager.GetSection(loggingConfigurationXmlTagName) as NameValueCollection;

                // A missing section or an empty section gives Debug on both sides, as does a blank
                // LogLevel value below.
                if (configurationSection == null || configurationSection.Count == 0)
                {
                    LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Debug;
                    return loggerConfiguration.MinimumLevel.Debug();
                }

                string logLevel = configurationSection[logLevelKeyName];
                if (String.IsNullOrWhiteSpace(logLevel))
                {
                    LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Debug;
                    return loggerConfiguration.MinimumLevel.Debug();
                }

                // Unknown names, such as "Trace", also become Debug.
                switch (logLevel)
                {
                    case "Verbose":
                        logEventLevel = LogEventLevel.Verbose;
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Verbose;
                        return loggerConfiguration.MinimumLevel.Verbose();

                    case "Debug":
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Debug;
                        return loggerConfiguration.MinimumLevel.Debug();

                    case "Information":
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Information;
                        return loggerConfiguration.MinimumLevel.Information();

                    case "Warning":
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Warning;
                        return loggerConfiguration.MinimumLevel.Warning();

                    case "Error":
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Error;
                        return loggerConfiguration.MinimumLevel.Error();

                    case "Fatal":
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Fatal;
                        return loggerConfiguration.MinimumLevel.Fatal();

                    default:
                        LogEventHandler.Instance().LogEventLevel = CYVIVEX.Kernel.Logging.LogEventLevel.Debug;
                        return loggerConfiguration.MinimumLevel.Debug();
                }
            }
            catch(Exception ex)
            {
            }
            // Reached only after an exception; Serilog gets Debug, while LogEventHandler keeps
            // whatever level was set before the failure.
            return loggerConfiguration.MinimumLevel.Debug();
        }

        /// <summary>
        /// Traced: "10" gives 10, "0" or "-5" gives 31, and "abc" gives 31. The exact text "null"
        /// gives null, so Serilog deletes no rolled files. "NULL" gives 31 because the comparison
        /// is case-sensitive. A missing section or a blank value also gives 31.
        /// </summary>
        private int? GetRetainedFileCountLimitFromConfiguration()
        {
            NameValueCollection configurationSection = ConfigurationManager.GetSection(loggingConfigurationXmlTagName) as NameValueCollection;

            if (configurationSection == null || configurationSection.Count == 0)
                return defaultRetainedFileCount; 

            string retainedFileCountLimit = configurationSection[retainedFileCountLimitKeyName];
            if (String.IsNullOrWhiteSpace(retainedFileCountLimit))
            {
                return defaultRetainedFileCount;
            }   

            int countLimit;
            if (Int32.TryParse(retainedFileCountLimit, out countLimit))
            {
                if (countLimit < 1)
                    return defaultRetainedFileCount; 
                else 
                    return countLimit;
            }

            if(retainedFileCountLimit == "null")
            {
                return null;
            }

            return defaultRetainedFileCount;
        }

        /// <summary>
        /// Accepts only "Day", "Month" and "Year", matched case-sensitively; a missing section, a
        /// blank value or an unknown one such as "Hour" gives Day.
        /// </summary>
        private RollingInterval GetRollingIntervalFromConfiguration()
        {
            NameValueCollection configurationSection = ConfigurationManager.GetSection(loggingConfigurationXmlTagName) as NameValueCollection;

            if (configurationSection == null || configurationSection.Count == 0)
                return RollingInterval.Day; 

            string rollingInterval = configurationSection[rollingIntervalKeyName];
            if (String.IsNullOrWhiteSpace(rollingInterval))
            {
                return RollingInterval.Day;
            }
            
            switch (rollingInterval)
            {
                case "Day":
                    return RollingInterval.Day;

                case "Month":
                    return RollingInterval.Month;

                case "Year":
                    return RollingInterval.Year;

                default:
                    return RollingInterval.Day;
            }
        }

        /// <summary>
        /// Flushes and closes the Serilog logger when the instance is finalized, then closes
        /// SelfLogDebugWriter if it is set; each step has its own try, so a failing flush does not
        /// skip the rest.
        /// </summary>
        ~LoggerInitializer()
        {
            try
            {
                Serilog.Log.CloseAndFlush();
            }
            catch (Exception ex)
            {
            }

            try
            {
                if (SelfLogDebugWriter != null)
                {
                    SelfLogDebugWriter.Close();
                }
            }
            catch (Exception ex)
            {
            }

            // Drops this object's reference only; the holder and its ContentLogger are not changed
            // here.
            contentLoggerHolder = null;

        }

    }
}
