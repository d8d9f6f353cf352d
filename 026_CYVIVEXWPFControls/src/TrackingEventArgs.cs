/*
 * Event data carrying a workflow tracking record together with a timeout and the activity it
 * concerns.
 */
using System;
using CYVIVEX.Content;
using System.Diagnostics;
using CYVIVEX.Kernel;
using CYVIVEX.Document;
using System.Activities.Tracking;
using System.Activities;
using Activity = System.Activities.Activity;

namespace CYVIVEX.WPF.Controls
{
    public class TrackingEventArgs:EventArgs
    {
        public TrackingRecord Record { get; set; }
        public TimeSpan Timeout { get; set; }
        public Activity Activity { get; set; }

        /// <summary>
        /// Stores the three values as given, without checks.
        /// </summary>
        public TrackingEventArgs(TrackingRecord trackingRecord, TimeSpan timeout, Activity activity)
        {
            this.Record = trackingRecord;
            this.Timeout = timeout;
            this.Activity = activity;
        }
    }
}
