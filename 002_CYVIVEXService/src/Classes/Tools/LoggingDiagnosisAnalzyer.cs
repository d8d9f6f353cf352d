/*
 * Checks, for each of eight kernel logging categories, whether sending one test message through
 * CYVIVEXKernel raises exactly one event on the shared LogEventHandler instance. Analyze
 * subscribes counting handlers to seven events, runs CheckLog once per category, then removes the
 * handlers and returns the per-category results. Every handler increments the same counter,
 * logEventThrown, which CheckLog resets before each test message, so the categories must be
 * checked one after another. The assertion category has no handler of its own, so it passes only
 * if the kernel routes it to one of the seven hooked events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using System.Reflection;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Service.Classes.Tools
{
    /// <summary>
    /// LoggingDiagnosisAnalzyer is used to analyze as to whether an CYVIVEX Service 
    /// has been extended on all logging attempts in CYVIVEX.Kernel
    /// </summary>
    internal class LoggingDiagnosisAnalzyer
    {


        /// <summary>
        /// Returns true only when every category passed. The out arrays list category names in the
        /// order they were checked, and each name lands in exactly one of them.
        /// </summary>
        public virtual bool Analyze(out string[] successfullCategories, out string[] failedCategories)
        {
            // Starts true and is combined with each CheckLog result using &=, which always
            // evaluates its right side. One failure makes the overall result false, but the
            // remaining categories are still checked and recorded.
            bool success = true;
            List<string> successCategories = new List<string>();
            List<string> failedCategories1 = new List<string>();

            //Hook into all available logging events
            LogEventHandler eventHandler = LogEventHandler.Instance();
            // The subscriptions must be in place before the first CheckLog. Otherwise no event
            // reaches the counter and every category fails.
            eventHandler.OnCustomizingLog += new LogEventHandler.DebugEventhandler(eventHandler_OnCustomizingLog);
            eventHandler.OnDebugLog += new LogEventHandler.DebugEventhandler(eventHandler_OnDebugLog);
            eventHandler.OnErrorLog += new LogEventHandler.ExceptionEventhandler(eventHandler_OnErrorLog);
            eventHandler.OnServiceLog += new LogEventHandler.BaseEventhandler(eventHandler_OnServiceLog);
            eventHandler.OnSQLStatementLog += new LogEventHandler.BaseEventhandler(eventHandler_OnSQLStatementLog);
            eventHandler.OnWarningLog += new LogEventHandler.WarningEventhandler(eventHandler_OnWarningLog);
            eventHandler.OnWorkflowLog += new LogEventHandler.DebugEventhandler(eventHandler_OnWorkflowLog);

            //Check categories
            success &= CheckLog(eventHandler, CYVIVEXKernel.cAssertionCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cCustomizingCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cDebugCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cErrorCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cServiceCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cSQLCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cWarningCategory, successCategories, failedCategories1);
            success &= CheckLog(eventHandler, CYVIVEXKernel.cWorkflowCategory, successCategories, failedCategories1);

            //Take all hooks out again
            eventHandler.OnCustomizingLog -= new LogEventHandler.DebugEventhandler(eventHandler_OnCustomizingLog);
            eventHandler.OnDebugLog -= new LogEventHandler.DebugEventhandler(eventHandler_OnDebugLog);
            eventHandler.OnErrorLog -= new LogEventHandler.ExceptionEventhandler(eventHandler_OnErrorLog);
            eventHandler.OnServiceLog -= new LogEventHandler.BaseEventhandler(eventHandler_OnServiceLog);
            eventHandler.OnSQLStatementLog -= new LogEventHandler.BaseEventhandler(eventHandler_OnSQLStatementLog);
            eventHandler.OnWarningLog -= new LogEventHandler.WarningEventhandler(eventHandler_OnWarningLog);
            eventHandler.OnWorkflowLog -= new LogEventHandler.DebugEventhandler(eventHandler_OnWorkflowLog);

            successfullCategories = successCategories.ToArray();
            failedCategories = failedCategories1.ToArray();

            return success;
        }

        #region Event Hooking

        /// <summary>
        /// Counts the events received since the last reset in CheckLog. Because all seven handlers
        /// share this one counter, a test message that raises two events gives a count of 2, and
        /// its category fails.
        /// </summary>
        int logEventThrown = 0;

        private void eventHandler_OnCustomizingLog(object sender, LogDataEventArgs<DebugLogInformation> e)
        {
            logEventThrown++;
        }

        private void eventHandler_OnWorkflowLog(object sender, LogDataEventArgs<DebugLogInformation> e)
        {
            logEventThrown++;
        }

        private void eventHandler_OnWarningLog(object sender, LogDataEventArgs<WarningLogInformation> e)
        {
            logEventThrown++;
        }

        private void eventHandler_OnSQLStatementLog(object sender, LogDataEventArgs<LogInformation> e)
        {
            logEventThrown++;
        }

        private void eventHandler_OnServiceLog(object sender, LogDataEventArgs<LogInformation> e)
        {
            logEventThrown++;
        }

        private void eventHandler_OnErrorLog(object sender, LogDataEventArgs<ExceptionLogInformation> e)
        {
            logEventThrown++;
        }

        private void eventHandler_OnDebugLog(object sender, LogDataEventArgs<DebugLogInformation> e)
        {
            logEventThrown++;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Sends one test message for the given category and records a success only when exactly
        /// one event arrived. For example, zero events gives a failure, and so do two events. Any
        /// exception from the kernel call is swallowed and also counts as a failure, so this method
        /// does not rethrow and always adds the category to one of the two lists.
        /// </summary>
        private bool CheckLog(LogEventHandler eventHandler, string category, List<string> successfullCats, List<string> failedCats)
        {
            try
            {
                // This reset is needed because the counter otherwise carries over counts from the
                // previously checked category.
                logEventThrown = 0;
                if (category == CYVIVEXKernel.cAssertionCategory)
                {
                    // The category is compared against each known constant in turn. An
                    // unrecognised category matches none of them, sends nothing, leaves the
                    // counter at 0 and is reported as failed.
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), -1, null);
                }
                if (category == CYVIVEXKernel.cCustomizingCategory)
                {
                    CYVIVEXKernel.LogCustomizing(MethodBase.GetCurrentMethod(), "TEST", "CUSTOMIZING");
                }
                if (category == CYVIVEXKernel.cDebugCategory)
                {
                    CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), -1, "TEST", null);
                }
                if (category == CYVIVEXKernel.cErrorCategory)
                {
                    CYVIVEXKernel.LogException(-1, null, new NotSupportedException());
                }
                if (category == CYVIVEXKernel.cServiceCategory)
                {
                    CYVIVEXKernel.LogService(MethodBase.GetCurrentMethod(), -1, null, null);
                }
                if (category == CYVIVEXKernel.cSQLCategory)
                {
                    CYVIVEXKernel.LogSQLStatement("TEST");
                }
                if (category == CYVIVEXKernel.cWarningCategory)
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), -1, null, "TEST");
                }
                if (category == CYVIVEXKernel.cWorkflowCategory)
                {
                    CYVIVEXKernel.LogWorkflowOutput(-1, "TEST", null, null);
                }

                // The check needs exactly one event; counts of 0 and of 2 or more both fall
                // through to the failure path below.
                if (logEventThrown == 1)
                {
                    successfullCats.Add(category);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            failedCats.Add(category);
            return false;
        }

        #endregion
    }
}
