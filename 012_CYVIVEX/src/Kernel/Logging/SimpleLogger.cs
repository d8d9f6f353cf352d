/*
 * Process-wide logger that appends text lines to one of two files: a main log and an info log. A
 * single lazily created instance holds both paths, the current level and a lock object. Setting a
 * path creates the file and its directory if they are missing. Every write rechecks the file,
 * formats the message with string.Format and appends it under the lock. The level helpers filter
 * by comparing numeric LogLevels values. LogInfo writes to the info file and the other helpers
 * write to the main file. Failures during file creation or writing are swallowed, so logging never
 * throws to the caller.
 */
using System;
using System.IO;
namespace CYVIVEX.Kernel.Logging
{
    public class SimpleLogger
    {
        /// <summary>
        /// Lazy&lt;T&gt; creates the instance on first access to Instance, and its default mode
        /// lets only one thread build it.
        /// </summary>
        private static readonly Lazy<SimpleLogger> instance = new Lazy<SimpleLogger>(() => new SimpleLogger());

        private string filePath;
        private string infoFilePath;
        public string FilePath
        {
            get { return filePath; }
            // Null or whitespace values are ignored and keep the old path. Setting the same path
            // again does nothing.
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    lock (fileLock)
                    {
                        if (!value.Equals(filePath))
                        {
                            filePath = value;
                            // The new path is kept even if creating the file fails. Log then
                            // retries the creation on each write.
                            try
                            {
                                MaintainOutputFile(filePath);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
        }

        public string InfoFilePath
        {
            get { return infoFilePath; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    lock (fileLock)
                    {
                        if (!value.Equals(infoFilePath))
                        {
                            infoFilePath = value;
                            try
                            {
                                MaintainOutputFile(infoFilePath);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A lower value means more output. A message is written when its level's value is at least
        /// LogLevel. For example, with LogLevel Warnings (100), errors (1000) pass and infos (10)
        /// are dropped.
        /// </summary>
        public enum LogLevels
        {
            None = 10000, Errors = 1000, Warnings = 100, Infos = 10, Debug = 1, All = 0
        }

        public LogLevels LogLevel { get; set; }
        /// <summary>
        /// Maps any integer onto the nearest level at or below it. For example, "500" gives Errors,
        /// "50" gives Warnings and "-3" gives All. Text that is not an integer leaves LogLevel
        /// unchanged.
        /// </summary>
        public void SetLogLevel(string logLevel)
        {
            int lvl = 0;
            if (int.TryParse(logLevel, out lvl))
            {
                if (lvl >= 1001)
                {
                    LogLevel = LogLevels.None;
                }
                else if (lvl >= 101 && lvl <= 1000)
                {
                    LogLevel = LogLevels.Errors;
                }
                else if (lvl >= 11 && lvl <= 100)
                {
                    LogLevel = LogLevels.Warnings;
                }
                else if (lvl >= 2 && lvl <= 10)
                {
                    LogLevel = LogLevels.Infos;
                }
                else if (lvl == 1)
                {
                    LogLevel = LogLevels.Debug;
                }
                else
                {
                    LogLevel = LogLevels.All;
                }
            }
        }

        /// <summary>
        /// Starts at All, so every level is written until a level is set.
        /// </summary>
        private SimpleLogger()
        {
            this.LogLevel = LogLevels.All;
        }

        public static SimpleLogger Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Guards path changes and file appends within this process only; other processes writing
        /// the same file are not coordinated.
        /// </summary>
        private object fileLock = new object();

        private bool IsValid(string filePath)
        {
            return !string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath);
        }

        /// <summary>
        /// Creates missing parent directories and an empty file. It does nothing when the path is
        /// blank or the file already exists.
        /// </summary>
        private void MaintainOutputFile(string filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                if (!File.Exists(filePath))
                {
                    FileInfo fi = new FileInfo(filePath);
                    if (!Directory.Exists(fi.DirectoryName))
                    {
                        Directory.CreateDirectory(fi.DirectoryName);
                    }

                    using (FileStream fs = File.Create(filePath))
                    {
                        fs.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes without any level check; the level helpers do the filtering before calling this.
        /// </summary>
        public void Log(string message, System.ConsoleColor color = System.ConsoleColor.Gray, bool beginWithDateTime = true, bool toInfoLogPath = false, params object[] arg)
        {
            string path = toInfoLogPath == true ? InfoFilePath : FilePath;
            try
            {
                // Creation is attempted outside the lock, and the check is repeated under the lock
                // before appending. A null or blank path fails both checks, so nothing is written.
                if (!IsValid(path))
                {
                    MaintainOutputFile(path);
                }
                lock (fileLock)
                {
                    if (IsValid(path))
                    {
                        if (beginWithDateTime == true)
                        {
                            // The timestamp uses DateTime.Now in the current culture's default
                            // format. An invalid format string or mismatched arguments throw
                            // FormatException inside the try, and the line is silently dropped.
                            File.AppendAllLines(path, new string[] { DateTime.Now.ToString() + ": " + string.Format(message, arg) });
                        }
                        else
                        {
                            File.AppendAllLines(path, new string[] { string.Format(message, arg) });
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Goes straight to the main file with a timestamp, bypassing LogLevel.
        /// </summary>
        public void Log(string message, params object[] args)
        {
            Log(message, System.ConsoleColor.Gray, true, false, args);
        }

        public void LogException(Exception ex, params object[] args)
        {
            // Braces in the exception text are doubled so that string.Format in Log prints them
            // literally instead of reading them as placeholders.
            LogError(ex.ToString().Replace("{", "{{").Replace("}", "}}"), true, false, args);
        }

        public void LogError(string message, params object[] args)
        {
            // Written when LogLevel is Errors or lower. Only None suppresses errors.
            if (LogLevels.Errors >= LogLevel)
            {
                Log("ERROR: " + message, System.ConsoleColor.Red, true, false, args);
            }
        }

        public void LogWarning(string message, params object[] args)
        {
            if (LogLevels.Warnings >= LogLevel)
            {
                Log("WARNING: " + message, System.ConsoleColor.Yellow, true, false, args);
            }
        }

        /// <summary>
        /// The only helper that writes to InfoFilePath. It also lets the caller drop the timestamp.
        /// </summary>
        public void LogInfo(string message, bool beginWithDateTime = true, params object[] args)
        {
            if (LogLevels.Infos >= LogLevel)
            {
                Log(message, System.ConsoleColor.Green, beginWithDateTime, true, args);
            }
        }

        public void LogDebug(string message, params object[] args)
        {
            // Passes only when LogLevel is Debug or All.
            if (LogLevels.Debug >= LogLevel)
            {
                Log(message, System.ConsoleColor.White, true, false, args);
            }
        }
    }
}
