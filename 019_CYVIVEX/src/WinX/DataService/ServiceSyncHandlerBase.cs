/*
 * Turns event-style async completions into tasks: a caller makes a source with CreateSource, and
 * when an AsyncCompletedEventArgs arrives, TaskCompletion settles that source as faulted,
 * cancelled or completed and then runs an optional unregister callback.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.DataService
{
    public class ServiceSyncHandlerBase
    {
        #region Serive Requirements

        public const string DEVICE_NAME_HEADER = "deviceName";

        public const string LOGIN_NAME_HEADER = "loginName";

        public const string PASSWORD_HEADER = "password";

        public const string TEAM_CREDENTIALS_HEADER = "team";

        public const string OLD_TOKEN_HEADER = "oldToken";

        public const string SERVICE_VERSION_HEADER = "serviceVersion";

        public const string APP_HEADER = "appName";

        public const string CONTEXT_HEADER = "contextName";

        public const string AUTHTOKEN_HEADER = "authentication";

        public const string DOCUMENTID_HEADER = "documentId";

        public const string FILETYPE_HEADER = "fileType";

        protected const string NONSECURE_PROTOCOL = "http";

        protected const string NONSECURE_URLPREFIX = "http://";

        protected const string SERVICEVERSION = "260";

        #endregion Serive Requirements

        /// <summary>
        /// Static, so it is shared by every handler; here it is only read for the debug timing
        /// message.
        /// </summary>
        protected static DateTime debugWebRequestStartTime;

        protected static TaskCompletionSource<T> CreateSource<T>()
        {
            return new TaskCompletionSource<T>(TaskCreationOptions.None);
        }

        protected static void TaskCompletion<T>(
            TaskCompletionSource<T> tcs,
            AsyncCompletedEventArgs e,
            Func<T> getResult,
            Action unregisterHandler)
        {
            // Error is checked before Cancelled, so an error wins even when both are set.
            if (e.Error != null)
            {
                if (Debugger.IsAttached)
                {
                    System.Diagnostics.Debug.WriteLine(@"WebService Request Result ({0}): EXCEPTION - {1}",
                        debugWebRequestStartTime - DateTime.Now, e.Error);
                }
                // TrySet methods leave an already completed source unchanged instead of throwing.
                tcs.TrySetException(e.Error);
            }
            else if (e.Cancelled)
            {
                if (Debugger.IsAttached)
                {
                    System.Diagnostics.Debug.WriteLine(@"WebService Request Result: CANCELLED!");
                }
                tcs.TrySetCanceled();
            }
            else
            {
                // getResult is invoked only when there is neither an error nor a cancellation.
                tcs.TrySetResult(getResult());
            }

            // Runs after the source is settled in each branch; a null callback is skipped, and a
            // throwing getResult skips it.
            if (unregisterHandler != null)
                unregisterHandler();
        }
    }
}
