/*
 * Tracks busy tokens keyed by Guid in a lock-guarded dictionary. Posting, removing or clearing a
 * token raises change notifications for IsBusy and Tasks, and both of those read the dictionary
 * under the same lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.Progress
{
    /// <summary>
    /// The progress panel: busy while any busy token is posted, listing the descriptions of the tasks
    /// that posted them.
    /// </summary>
    [Export(typeof(IProgress))]
    public class ProgressViewModel : Tool, IProgress
    {
        /// <summary>
        /// Holds one entry per Guid. Posting an id that already exists replaces its description
        /// instead of adding a second task.
        /// </summary>
        private readonly Dictionary<Guid, string> _tokens = new Dictionary<Guid, string>();

        public ProgressViewModel()
        {
            DisplayName = "Progress";
        }

        public override PaneLocation PreferredLocation
        {
            get { return PaneLocation.Bottom; }
        }

        public bool IsBusy
        {
            get
            {
                lock (_tokens)
                    return _tokens.Count > 0;
            }
        }

        public List<string> Tasks
        {
            get
            {
                // ToList copies the descriptions under the lock, so the caller can enumerate the
                // copy while tokens keep changing.
                lock (_tokens)
                    return _tokens.Values.ToList();
            }
        }

        public void PostBusyToken(Guid id, string description)
        {
            lock (_tokens)
                _tokens[id] = description;
            OnTokensChanged();
        }

        public void RemoveBusyToken(Guid id)
        {
            // Removing an id that was never posted leaves the dictionary unchanged, but change
            // notifications are still raised.
            lock (_tokens)
                _tokens.Remove(id);
            OnTokensChanged();
        }

        public void Clear()
        {
            lock (_tokens)
                _tokens.Clear();
            OnTokensChanged();
        }

        private void OnTokensChanged()
        {
            // Notifications are raised after the lock is released, so bindings re-reading IsBusy
            // and Tasks take the lock afresh.
            NotifyOfPropertyChange(() => IsBusy);
            NotifyOfPropertyChange(() => Tasks);
        }
    }
}
