/*
 * Implements IContentLogger by handing each call to the CYVIVEXKernel method of the same name,
 * keeping the argument order. No method catches anything, so whatever the kernel returns or throws
 * reaches the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using CYVIVEX.Kernel.Content;
using System.Reflection;

namespace CYVIVEX.Kernel.Classes.Basic
{
    /// <summary>
    /// Thin adapter over the static CYVIVEXKernel logger so content code can depend on IContentLogger;
    /// it holds no state, so every method only forwards its arguments unchanged.
    /// </summary>
    public class ContentLogger : IContentLogger
    {
        /// <summary>
        /// Whether the exception is rethrown is decided by CYVIVEXKernel from suppressThrow; this
        /// wrapper adds no catch, so anything thrown there reaches the caller.
        /// </summary>
        public void LogException(int id, object exceptionOwner, Exception ex, bool suppressThrow)
        {
            CYVIVEXKernel.LogException(id, exceptionOwner, ex, suppressThrow);
        }

        /// <summary>
        /// Leaves the throw behaviour to CYVIVEXKernel's default for this overload.
        /// </summary>
        public void LogException(int id, object exceptionOwner, Exception exc)
        {
            CYVIVEXKernel.LogException(id, exceptionOwner, exc);
        }

        public void LogService(MethodBase method, int id, Dictionary<string, object> parameters, object result)
        {
            CYVIVEXKernel.LogService(method, id, parameters, result);
        }

        public void LogInformation(MethodBase method, int id, string text, object owner)
        {
            CYVIVEXKernel.LogInformation(method, id, text, owner);
        }

        public void LogDebugOutput(MethodBase method, int id, string text, object owner)
        {
            CYVIVEXKernel.LogDebugOutput(method, id, text, owner);
        }

        public void LogVerbose(MethodBase method, int id, string text, object owner)
        {
            CYVIVEXKernel.LogVerbose(method, id, text, owner);
        }

        /// <summary>
        /// An omitted owner or title reaches the kernel as null, because this wrapper supplies no
        /// fallback of its own.
        /// </summary>
        public void LogWorkflowOutput(int id, string text, object owner = null, string title = null)
        {
            CYVIVEXKernel.LogWorkflowOutput(id, text, owner, title);
        }

        /// <summary>
        /// When this is called through IContentLogger, C# takes the default title from the
        /// interface declaration, not from this class. The "CUSTOMIZING" default here applies only
        /// to calls made on a ContentLogger-typed reference.
        /// </summary>
        public void LogCustomizing(MethodBase method, int id, string text, object owner, string title = "CUSTOMIZING")
        {
            CYVIVEXKernel.LogCustomizing(method, id, text, owner, title);
        }
        /// <summary>
        /// This overload is for messages with no id or owner. It maps to the kernel overload that
        /// also lacks them rather than filling in placeholder values.
        /// </summary>
        public void LogCustomizing(MethodBase method, string text, string title = "CUSTOMIZING")
        {
            CYVIVEXKernel.LogCustomizing(method, text, title);
        }

        public void LogWarning(MethodBase method, int id, object owner, string comment)
        {
            CYVIVEXKernel.LogWarning(method, id, owner, comment);
        }

        /// <summary>
        /// Adds a properties dictionary to the warning. Here comment is optional and defaults to
        /// null, whereas the other overload requires it.
        /// </summary>
        public void LogWarning(MethodBase method, int id, object owner, Dictionary<string, object> properties, string comment = null)
        {
            CYVIVEXKernel.LogWarning(method, id, owner, properties, comment);
        }

        /// <summary>
        /// Error and fatal take id and owner before method, the reverse of the other Log methods.
        /// The forwarded order mirrors the kernel signature.
        /// </summary>
        public void LogError(int id, object owner, MethodBase method, string errorMessageText)
        {
            CYVIVEXKernel.LogError(id, owner, method, errorMessageText);
        }

        public void LogFatal(int id, object owner, MethodBase method, string errorMessageText, Exception ex)
        {
            CYVIVEXKernel.LogFatal(id, owner, method, errorMessageText, ex);
        }

        /// <summary>
        /// An omitted timing or row count arrives at the kernel as null rather than 0, since
        /// default(long?) and default(int?) are both null.
        /// </summary>
        public void LogSQLStatement(string sqlStatement, long? elapsedMilliseconds = default(long?), int? recordsEffected = default(int?), Exception exc = null)
        {
            CYVIVEXKernel.LogSQLStatement(sqlStatement, elapsedMilliseconds, recordsEffected, exc);
        }

        /// <summary>
        /// Takes the same optional values as LogSQLStatement, but passes the whole DbCommand
        /// instead of only its statement text.
        /// </summary>
        public void LogSQLCommand(DbCommand command, long? elapsedMilliseconds = default(long?), int? recordsEffected = default(int?), Exception exc = null)
        {
            CYVIVEXKernel.LogSQLCommand(command, elapsedMilliseconds, recordsEffected, exc);
        }

        /// <summary>
        /// The wrapper itself throws nothing; any exception raised by the kernel call propagates
        /// straight to the caller.
        /// </summary>
        public void ThrowAssertion(MethodBase method, int id, object assertionOwner)
        {
            CYVIVEXKernel.ThrowAssertion(method, id, assertionOwner);
        }
    }
}
