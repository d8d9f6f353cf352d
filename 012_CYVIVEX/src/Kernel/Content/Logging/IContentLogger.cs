/*
 * Declares the logging calls content code makes on an instance instead of through a static logger;
 * it holds no state, and each call carries a numeric id, most of them also the calling method and
 * an owner object.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;

namespace CYVIVEX.Kernel.Content
{
    /// <summary>
    /// The logging calls content code makes, without depending on the kernel's static logger.
    /// </summary>
    public interface IContentLogger
    {
        void LogException(int id, object exceptionOwner, Exception ex, bool suppressThrow);
        void LogException(int id, object exceptionOwner, Exception exc);
        void LogService(MethodBase method, int id, Dictionary<string, object> parameters, object result);
        void LogInformation(MethodBase method, int id, string text, object owner);
        void LogDebugOutput(MethodBase method, int id, string text, object owner);
        void LogVerbose(MethodBase method, int id, string text, object owner);
        void LogWorkflowOutput(int id, string text, object owner = null, string title = null);
        /// <summary>
        /// Title defaults to "CUSTOMIZING"; the second overload takes neither an id nor an owner.
        /// </summary>
        void LogCustomizing(MethodBase method, int id, string text, object owner, string title = "CUSTOMIZING");
        void LogCustomizing(MethodBase method, string text, string title = "CUSTOMIZING");
        void LogWarning(MethodBase method, int id, object owner, string comment);
        /// <summary>
        /// Takes named properties along with the warning; here the comment text is optional, unlike
        /// in the overload above.
        /// </summary>
        void LogWarning(MethodBase method, int id, object owner, Dictionary<string, object> properties, string comment = null);
        void LogError(int id, object owner, MethodBase method, string errorMessageText);
        void LogFatal(int id, object owner, MethodBase method, string errorMessageText, Exception ex);
        /// <summary>
        /// Elapsed time, affected record count and exception are optional and default to null.
        /// </summary>
        void LogSQLStatement(string sqlStatement, long? elapsedMilliseconds = default(long?), int? recordsEffected = default(int?), Exception exc = null);
        void LogSQLCommand(DbCommand command, long? elapsedMilliseconds = default(long?), int? recordsEffected = default(int?), Exception exc = null);
        void ThrowAssertion(MethodBase method, int id, object assertionOwner);
    }
}
