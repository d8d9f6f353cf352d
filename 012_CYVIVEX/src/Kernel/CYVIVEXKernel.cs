using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Environment = System.Environment;

using Serilog;
using Serilog.Context;

using CYVIVEX.Kernel.Classes.Basic;
using CYVIVEX.Kernel.Logging;


namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Static entry point for all kernel logging. Every public method writes to Serilog inside its
    /// own try/catch and then raises the matching LogEventHandler event in a second try/catch, so a
    /// failure in one channel never stops the other and no logging call ever throws to the caller.
    /// </summary>
    public class CYVIVEXKernel
    {
        /// <summary>
        /// Priority and category constants are public static fields rather than const, so they can
        /// be reassigned at runtime; LogSQLStatement passes the SQL category and priority as format
        /// arguments.
        /// </summary>
        public static int c_ErrorPrio = 1;

        public static int c_WarningPrio = 2;

        public static int c_AssertionPrio = 3;

        public static int c_LoggingPrio = 5; 

        public static int c_LoggingSqlPrio = 6; 

        public static int c_LoggingCustomizingPrio = 6;

        public static int c_LoggingWorkflowPrio = 7;

        public static string cAssertionCategory = "ASSERTION";

        public static string cWarningCategory = "WARNING";

        public static string cDebugCategory = "DEBUG";

        public static string cErrorCategory = "ERROR";

        public static string cServiceCategory = "SERVICE";

        public static string cSQLCategory = "SQL";

        public static string cCustomizingCategory = "CUSTOMIZING";

        public static string cWorkflowCategory = "WORKFLOW";

        public static string cExceptionSystem = "System.Exception";

        public static string cExceptionDatabase = "Database.Exception";

        /// <summary>
        /// Touching LoggerInitializer.Instance in the field initializer sets up the logger when the
        /// class is first used; each method re-fetches it if it is still null.
        /// </summary>
        private static LoggerInitializer instance = LoggerInitializer.Instance;

        /// <summary>
        /// Protokolliert eine Assertion als Warnung.
        /// </summary>
        /// <param name="method">die Methode</param>
        /// <param name="id">Assertion ID</param>
        /// <param name="assertionOwner">der Besitzer des zu prüfenden Objektes</param>
        public static void ThrowAssertion(MethodBase method, int id, object assertionOwner)
        {
            //Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null)
            {
                instance = LoggerInitializer.Instance;
            }

            // The assertion id is put into the text, so for id 12 the message starts with " [12]"
            // followed by a newline.
            string assertionText = string.Format(" [{0}]{1}", id, Environment.NewLine);

            try
            {
                // Only a BaseClass owner contributes its ID; any other owner, including null, is
                // reported as STATIC.
                if (assertionOwner != null && assertionOwner is BaseClass)
                {
                    assertionText += string.Format(" Type = {0}. ID = {1}{2}", assertionOwner.GetType(),
                                                             ((BaseClass) assertionOwner).ID, Environment.NewLine);
                }
                else
                {
                    assertionText += " Type = STATIC" + Environment.NewLine;
                }

                if (method != null)
                {
                    assertionText += string.Format(" {0}\t{1}{2}", method.Module.Name, method, Environment.NewLine);
                }
                // The first template hole {AssertionLogName} takes "Assertion". The assertion text
                // is appended to the template, so any braces in it are read by Serilog as further
                // holes.
                Log.Warning(" {AssertionLogName}" + assertionText, "Assertion");
            }
            catch (Exception)
            {
            }
            // Bei neuer Logging kann Logging ohne Konfiguration angesprochen werden
            try
            {
                // The event is raised even when the Serilog write failed, and carries the same
                // text that was built before the failure.
                WarningLogInformation logEntry = new WarningLogInformation();
                logEntry.MessageID = id;
                logEntry.MessageText = assertionText;
                InitializeLogInformation(logEntry, method, assertionOwner);
                LogEventHandler.Instance().FireWarningLog(assertionOwner, logEntry);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If an automatic check failed, calling this method will log
        /// this event as a warning.
        /// </summary>
        /// <param name="method">
        /// The method in which this error occured.
        /// </param>
        /// <param name="id">
        /// Every error gets an unique id starting at 1001.
        /// </param>
        /// <param name="owner">
        /// The object that caused the error.
        /// </param>
        public static void LogWarning(MethodBase method, int id, object owner, string comment)
        {
            CYVIVEXKernel.LogWarning(method, id, owner, null, comment);
        }

        /// <summary>
        /// If an automatic check failed, calling this method will log
        /// this event as a warning.
        /// </summary>
        /// <param name="method">
        /// The method in which this error occured.
        /// </param>
        /// <param name="id">
        /// Every error gets an unique id starting at 1001.
        /// </param>
        /// <param name="owner">
        /// The object that caused the error.
        /// </param>
        /// <param name="properties">
        /// Some extended defined properties that should be added for this Log statement.
        /// </param>
        public static void LogWarning(MethodBase method, int id, object owner, Dictionary<string, object> properties, string comment = default(string))
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null)
            {
                instance = LoggerInitializer.Instance;
            }

            // A null comment becomes empty, so the message then holds only the owner and method
            // details.
            string logMessage = comment ?? "";
            string ownerId = "unknown";

            try
            {
                if (owner != null)
                {
                    if (owner is BaseClass)
                    {
                        ownerId = ((BaseClass)owner).ID;
                    }
                    // This check follows the BaseClass check, so an owner that is both BaseClass
                    // and BaseProperty is reported by its Name, not its ID.
                    if (owner is BaseProperty)
                    {
                        ownerId = ((BaseProperty)owner).Name;
                    }
                    logMessage += $"\n Owner = {owner.ToString()}";
                    logMessage += $" - ID = {ownerId}";
                    logMessage += $" - Type = {owner.GetType().ToString()}";
                }
                else
                {
                    logMessage += $"\n Type = STATIC. ID = unknown.";
                }

                if (method != null)
                {
                    logMessage += $"\n [{id}]  {method.Module.Name}    {method}";
                }
                // Pushing a null dictionary is allowed; the property is simply logged empty.
                using (LogContext.PushProperty("ExtendedProperties", properties))
                {
                    // The message is part of the template, so braces in the comment or in
                    // owner.ToString() are read as template holes.
                    Log.Warning("{WarningLogName} - " + logMessage, "Warning");
                }
            }
            catch (Exception)
            {
            }
            // Bei neuer Logging kann Logging ohne Konfiguration angesprochen werden
            try
            {
                WarningLogInformation logEntry = new WarningLogInformation();
                logEntry.MessageID = id;
                logEntry.MessageText = logMessage;
                InitializeLogInformation(logEntry, method, owner);
                LogEventHandler.Instance().FireWarningLog(owner, logEntry);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the environment and context fields shared by all log entries. Assembly data needs
        /// a method with a module; database and version data need a BaseClass owner with an
        /// Environment.
        /// </summary>
        private static void InitializeLogInformation<T>(T logInformation, MethodBase method = null, object owner = null) where T : DebugLogInformation
        {
            if (logInformation != null)
            {
                logInformation.Method = method;
                logInformation.UserName = System.Environment.UserName;
                logInformation.DeviceName = System.Environment.MachineName;
                logInformation.OSVersion = Environment.OSVersion;
                logInformation.Is64BitSystem = System.Environment.Is64BitOperatingSystem;
                logInformation.SystemDirectory = Environment.SystemDirectory;
                logInformation.Domain = Environment.UserDomainName;

                if (method != null && method.Module != null && method.Module.Assembly != null)
                {
                    logInformation.Assembly = new AssemblyInformation(method.Module.Assembly);
                }
                CYVIVEXEnvironment env = null;

                if (owner != null && owner is BaseClass)
                {
                    env = ((BaseClass)owner).Environment;
                    if (env != null)
                    {
                        // The database version becomes null when DataBaseVersion is null.
                        logInformation.Database = new DatabaseInformation() { Version = env.DataBaseVersion?.ToString() };
                    }
                }

                // Warning besitzt zusätzlich KernelVersion und CustomizingAssembly
                if (logInformation != null && owner != null && owner is BaseClass)
                {
                    logInformation.CyvivexObject = (BaseClass)owner;

                    var warningInformation = logInformation as WarningLogInformation;

                    // Only warning entries get the customizing assembly and kernel version.
                    if (warningInformation != null && env != null)
                    {
                        if (env.CustomizingManager != null)
                        {
                            warningInformation.CustomizingAssembly = new AssemblyInformation(env.CustomizingManager.CustomizingAssembly);
                        }
                        // This line assumes KernelVersion is set whenever env is not null; if it
                        // is null, the NullReferenceException goes up to the caller's catch.
                        warningInformation.KernelVersion = env.KernelVersion.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// If a caught exception has to be handled, it might
        /// be a good idea to inform the outside about it.
        /// 
        /// The String method(id) parameter is the parameter you
        /// add to the labels in the xml file.
        /// </summary>
        /// <param name="ex">
        /// The exception that should be logged.
        /// </param>
        public static void LogException(int id, object exceptionOwner, Exception exc) {
			// Delegates with suppressThrow false. That overload never reads the flag, so both
			// overloads behave the same.
			LogException(id, exceptionOwner, exc, false);
		}

        /// <summary>
        /// If a caught exception has to be handled, it might
        /// be a good idea to inform the outside about it.
        /// 
        /// The String method(id) parameter is the parameter you
        /// add to the labels in the xml file.
        /// </summary>
        /// <param name="ex">
        /// The exception that should be logged.
        /// </param>
        public static void LogException(int id, object exceptionOwner, Exception ex, bool suppressThrow)  {

            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents ausgelöst werden können
            if (instance == null) {
				instance = LoggerInitializer.Instance;
			}
			try  {
				
                // ex.Message is read before the null check below, so a null ex throws here and the
                // outer catch silently drops the whole entry.
                ExceptionLogInformation entry = new ExceptionLogInformation();
				entry.Exception = ex;
				entry.MessageID = id;
                entry.MessageText = ex.Message;

                if (ex != null)
                {
                    entry.Stacktrace = ex.StackTrace;
                    entry.Method = ex.TargetSite;
                }
                // Bei neuer EventLogging kann EventLogging ohne Konfiguration angesprochen werden
                InitializeLogInformation(entry, entry.Method, exceptionOwner);

                // The event fires after InitializeLogInformation, so handlers receive the entry
                // with its environment, assembly and database fields.
                LogEventHandler.Instance().FireErrorLog(exceptionOwner, entry);

                Process process = null;
                ProcessModule processModule = null;
                // Reading the current process or its MainModule can throw, for example under
                // restricted permissions. Both values then stay null and are logged as "unknown".
                try
                {
                    process = Process.GetCurrentProcess();
                    processModule = process?.MainModule;
                }
                catch (Exception)
                {
                    // ignore
                }
                using (LogContext.PushProperty("ExceptionMessage", ex.Message))
                using (LogContext.PushProperty("ExceptionType", ex.GetType().ToString()))
                using (LogContext.PushProperty("ProcessId", process == null ? "unknown" : process.Id.ToString()))
                using (LogContext.PushProperty("ProcessName", process == null ? "unknown" : process.ProcessName))
                using (LogContext.PushProperty("MainModule", processModule == null ? "unknown" : processModule.FileName))
                using (LogContext.PushProperty("FileVersionInfo", processModule == null ? null : processModule.FileVersionInfo))
                {
                    // entry.ToString() may throw for a partially filled entry; the fallback logs
                    // the exception text twice instead.
                    try {
                        Log.Error("{ExceptionLogName}" + Environment.NewLine + ex + Environment.NewLine + entry.ToString(), "ExceptionError");
                    }
                    catch (Exception) {
                        Log.Error("{ExceptionLogName}" + Environment.NewLine + ex + Environment.NewLine + ex.ToString(), "ExceptionError");
                    }
                }
            }
			catch (Exception)
            {
				// ignore
			}
		}

        /// <summary>
        /// If a check failed, this method will log this as error.
        /// </summary>
        /// <param name="method">The method in which this error occured.</param>
        /// <param name="id">Every errors gets an unique id starting at 4001.</param>
        /// <param name="owner">The object that caused the error.</param>
        public static void LogError(int id, object owner, MethodBase method, string errorMessageText) {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null)  {
                instance = LoggerInitializer.Instance;
            }

            // Here the template name is a prefix, and errorMessageText becomes part of the
            // template, so braces in it are parsed by Serilog.
            errorMessageText = "{ErrorLogName}" + Environment.NewLine + " " + errorMessageText;

			try {
                if (owner != null) {
                    errorMessageText += string.Format("\n Owner = {0}", owner.ToString());
                    errorMessageText += string.Format(" - Type = {0}", owner.GetType().ToString());
                }

                if (method != null)  {
                    errorMessageText += string.Format(" \n Id = [{0}]  {1}   {2} ", id, method.Module.Name, method.ToString());
                }

                Log.Error(errorMessageText, "Error");
            }
            catch (Exception) {
            }
            // Bei neuer EventLogging kann EventLogging ohne Konfiguration angesprochen werden
            try {
                ExceptionLogInformation logEntry = new ExceptionLogInformation();
                logEntry.MessageText = errorMessageText;
                // Error entries carry fixed stack trace text because no exception object exists;
                // MessageID is left unset.
                logEntry.Stacktrace = "No exception was thrown. This is an error without exception.";

                InitializeLogInformation(logEntry, method, owner);

                LogEventHandler.Instance().FireErrorLog(owner, logEntry);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// If a check failed, this method will log this as fatal error.
        /// </summary>
        /// <param name="method">The method in which this error occured.</param>
        /// <param name="id">Every errors gets an unique id starting at 4001.</param>
        /// <param name="owner">The object that caused the error.</param>
        public static void LogFatal(int id, object owner, MethodBase method, string errorMessageText, Exception ex)  {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null) {
                instance = LoggerInitializer.Instance;
            }

            try {
                if (owner != null)  {
                    errorMessageText += string.Format("\n Owner = {0}", owner.ToString());
                    errorMessageText += string.Format(" - Type = {0} ", owner.GetType().ToString());
                }

                if (method != null) {
                    errorMessageText += string.Format(" \n Id = [{0}]  {1}   {2} ", id, method.Module.Name, method.ToString());
                }

                // Fatal has no named template hole, and the exception travels as Serilog's
                // exception argument rather than inside the text.
                Log.Fatal(ex, errorMessageText);
            }
            catch (Exception) {
            }

            // Bei neuer EventLogging kann EventLogging ohne Konfiguration angesprochen werden
            try {
                ExceptionLogInformation logEntry = new ExceptionLogInformation();
                logEntry.Exception = ex;
                logEntry.MessageID = id;
                // ex.Message throws for a null ex, so no event is raised then. Initialisation runs
                // before the event fires, so handlers see a filled entry.
                logEntry.MessageText = ex.Message;

                if (ex != null)
                {
                    logEntry.Stacktrace = ex.StackTrace;
                    logEntry.Method = ex.TargetSite;
                }
                InitializeLogInformation(logEntry, logEntry.Method, owner);

                LogEventHandler.Instance().FireErrorLog(owner, logEntry);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// This method can be used to print debug informations.
        /// If this information is needed once the program was compiled for final release,
        /// the label for this event has to be added in the xml file.
        /// </summary>
        /// <param name="method">The method in which this error occured.</param>
        /// <param name="id">Every debug line gets an unique id starting at 8001.</param>
        /// <param name="text">This is the debug output.</param>
        public static void LogDebugOutput(MethodBase method, int id, string text, object owner = null)
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können.
            if (instance == null)  {
                instance = LoggerInitializer.Instance;
            }

            string debug = text;

            try  {
                if (owner != null) {
                    debug += string.Format("\n Owner = {0}", owner.ToString());
                    debug += string.Format(" - Type = {0} ", owner.GetType().ToString());
                }

                if (method != null)  {
                    debug += string.Format(" \n Id = [{0}]  {1}   {2} ", id, method.Module.Name, method.ToString());
                }
                // The debug text is used as the template, so braces in the text or in the owner's
                // ToString are parsed by Serilog.
                Log.Debug(debug);
            }
            catch (Exception) {
            }

            try {
                DebugLogInformation logEntry = new DebugLogInformation();
                logEntry.MessageText = debug;

                InitializeLogInformation(logEntry, method, owner);

                LogEventHandler.Instance().FireDebugLog(owner, logEntry);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Writes to Serilog only; unlike the other levels it raises no LogEventHandler event.
        /// </summary>
        public static void LogVerbose(MethodBase method, int id, string text, object owner)
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können.
            if (instance == null) {
                instance = LoggerInitializer.Instance;
            }

            string debug = text;
            
            try {
                if (owner != null) {
                    debug += string.Format("\n Owner = {0}", owner.ToString());
                    debug += string.Format(" - Type = {0} ", owner.GetType().ToString());
                }

                if (method != null) {
                    debug += string.Format("\n Id = [{0}]  {1}   {2} ", id, method.Module.Name, method.ToString());
                }
                Log.Verbose(debug);
            }
            catch (Exception) {
            }
        }

        public static void LogInformation(MethodBase method, int id, string text, object owner)
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können.
            if (instance == null)  {
                instance = LoggerInitializer.Instance;
            }

            // "Information" fills the {InformationLogName} hole. The rest of the text is part of
            // the template.
            string debug = "{InformationLogName}" + Environment.NewLine + " " + text;
            
            try {
                if (owner != null)  {
                    debug += string.Format("\n Owner = {0}", owner.ToString());
                    debug += string.Format(" - Type = {0} ", owner.GetType().ToString());
                }

                if (method != null)  {
                    debug += string.Format(" \n Id = [{0}]  {1}   {2} ", id, method.Module.Name, method.ToString());
                }
                Log.Information(debug, "Information");
            }
            catch (Exception)  {
            }
            try {
                DebugLogInformation logEntry = new DebugLogInformation();
                logEntry.MessageText = debug;

                InitializeLogInformation(logEntry, method, owner);

                LogEventHandler.Instance().FireInformationLog(owner, logEntry);
            }
            catch (Exception) {
            }
        }

        public static void LogSQLStatement(string sqlStatement, long? elapsedMilliseconds = null, int? recordsEffected = null, Exception exc = null)
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können.
            if (instance == null)
            {
                instance = LoggerInitializer.Instance;
            }

            try
            {
                // Null or empty statements are not written to Serilog, but the event below is
                // still raised with that null or empty text.
                if (!string.IsNullOrEmpty(sqlStatement))
                {
                    string debug = sqlStatement;

                    if (exc != null)
                    {
                        debug = exc.Message + ": "  + debug;
                    }

                    if (elapsedMilliseconds.HasValue)
                    {
                        // Produces, for example, "[12 ms] SELECT ..." for 12 ms elapsed.
                        debug = string.Format("[{0} ms] {1}", elapsedMilliseconds, debug);
                    }

                    if (recordsEffected.HasValue)
                    {
                        debug += string.Format(" -> {0} records effected.", recordsEffected);
                    }

                    // The SQL text is used as a composite format string. {0} becomes "SQL", {1}
                    // the SQL priority, and so on; any other brace in the SQL makes string.Format
                    // throw, and the Serilog write is then skipped.
                    debug = string.Format(debug, cSQLCategory, c_LoggingSqlPrio, 0, TraceEventType.Information, "SQL", null);

                    Log.Information("{SQLLogName} " + debug, "SQLStatement");
                }
            }
            catch (Exception)
            {
            }
            // Bei neuer Logging kann Logging ohne Konfiguration angesprochen werden.
            try {
                DebugLogInformation logEntry = new DebugLogInformation();

                // The event gets the raw statement, without the timing, record count or exception
                // text added above.
                logEntry.MessageText = sqlStatement;

                InitializeLogInformation(logEntry);

                LogEventHandler.Instance().FireSQLStatementLog(null, logEntry);
            }
            catch (Exception) {
            }
        }

        public static void LogSQLCommand(DbCommand command, long? elapsedMilliseconds = null, int? recordsEffected = null, Exception exc = null)
        {
            try {
                if (command != null) {
                    string sql = command.CommandText;
                    string parameters = "";

                    if (command.Parameters != null) {
                        foreach (DbParameter param in command.Parameters) {
                            parameters  += string.Format(", [{0}]={1} <{2}>", param.ParameterName, param.Value, param.DbType.ToString());
                        }
                    }

                    LogSQLStatement(sql + parameters, elapsedMilliseconds, recordsEffected, exc);
                }
            }
            catch (Exception) {
            }
        }

        public static void LogCustomizing(MethodBase method, int id, string text, object owner, string title = "CUSTOMIZING")
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null) {
                instance = LoggerInitializer.Instance;
            }
            string debug = "{CustomizingLogName}" + Environment.NewLine + " " + text;

            try {
                if (owner != null) {
                    debug += string.Format("\n Owner = {0}", owner.ToString());
                    debug += string.Format(" - Type = {0}", owner.GetType().ToString());
                }

                if (method != null) {
                    debug += string.Format(" \n Id = [{0}] \n {1}   {2} ", id, method.Module.Name, method.ToString());
                }
                Log.Information(debug, "Customizing");
            }
            catch (Exception) {
            }
            // Bei neuer Logging kann Logging ohne Konfiguration angesprochen werden
            try {
                DebugLogInformation logEntry = new DebugLogInformation();
                logEntry.MessageText = debug;

                InitializeLogInformation(logEntry, method, owner);

                LogEventHandler.Instance().FireCustomizingLog(owner, logEntry);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// The id is fixed at 0 and there is no owner.
        /// </summary>
        public static void LogCustomizing(MethodBase method, string text, string title = "CUSTOMIZING")
        {
            LogCustomizing(method, 0, text, null, title);
        }

        public static void LogService(MethodBase method, int id, Dictionary<string, object> parameters, object result)
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null) {
                instance = LoggerInitializer.Instance;
            }

            // The template starts with the id on its own line, for example "{ServiceLogName}\nId =
            // [5]\n".
            string debug = "{ServiceLogName}" + string.Format("{0}Id = [{1}]{0}", Environment.NewLine, id);

            try  {
                if ( method != null) {
                    debug += string.Format("{0}   {1}{2}", method.Module.Name, method, Environment.NewLine);
                }

                if (result != null) {
                    // The result's runtime type must be serializable by XmlSerializer; otherwise
                    // the exception replaces the message text below and nothing is written to
                    // Serilog.
                    XmlSerializer serializer = new XmlSerializer(result.GetType());

                    using (StringWriter sw = new StringWriter()) {
                        serializer.Serialize(sw, result);
                        debug += string.Format("{0}{1}", Environment.NewLine, sw);
                    }
                }
                using (LogContext.PushProperty("ExtendedProperties", parameters)) {
                    Log.Information(debug, "Service");
                }
            }
            catch (Exception ex)  {
                // On failure the event is still raised, but with the exception message in place of
                // the service text.
                debug = ex.Message;
            }

            // Bei neuer Logging kann Logging ohne Konfiguration angesprochen werden
            try {
                DebugLogInformation logEntry = new DebugLogInformation();
                logEntry.MessageText = debug;

                InitializeLogInformation(logEntry, method);

                // The event carries no owner, and no owner is passed to initialisation, so only
                // method and environment data are filled.
                LogEventHandler.Instance().FireServiceLog(null, logEntry);
            }
            catch (Exception) {
            }
        }

        public static void LogWorkflowOutput( int id, string text, object owner = null, string title = null)
        {
            // Sicherstellen, dass der EventLogHandler aktiv ist, damit eventuelle LogEvents geworfen werden können
            if (instance == null) {
                instance = LoggerInitializer.Instance;
            }

            string debug = "{WorkflowLogName}" + Environment.NewLine + " ";

            // Blank or whitespace titles are left out, and the id line follows directly.
            if (!string.IsNullOrWhiteSpace(title)) {
                debug += title + Environment.NewLine;
            }

            debug += (string.Format(" [{0}]", id) + Environment.NewLine);
            debug += (" " + text);

            ProcessModule processModule = null;

            try {
                processModule = Process.GetCurrentProcess()?.MainModule;
            }
            catch (Exception) {
                // ignore
            }

            try {

                using (LogContext.PushProperty("MainModule", processModule == null ? "unknown" : processModule.FileName)) {
                    Log.Information(debug, "Workflow");
                }
            }
            catch (Exception) {
            }
            // Bei neuer Logging kann Logging ohne Konfiguration angesprochen werden
            try {
                DebugLogInformation logEntry = new DebugLogInformation();
                logEntry.MessageText = debug;

                InitializeLogInformation(logEntry, null, owner);

                LogEventHandler.Instance().FireWorkflowLog(owner, logEntry);
            }
            catch (Exception) {
            }
        }
    }
}
