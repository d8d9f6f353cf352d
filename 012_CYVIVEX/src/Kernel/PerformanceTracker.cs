/*
 * Accumulates timings per category across the process. An entry is created for a category and
 * name, then started and finished. Finishing adds its duration to the category total held by the
 * single lazily created instance. Reset empties the totals and details and sets Track to false.
 * Track is only stored here; no code in this class reads it.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel
{
    public class PerformanceTracker
    {
        private static PerformanceTracker instance;

        /// <summary>
        /// The instance is created and reset on first access, and Reset allocates the collections
        /// AddDuration needs. A tracker built with the public constructor has null collections
        /// until Reset is called. Entries always report to this shared instance.
        /// </summary>
        public static PerformanceTracker Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PerformanceTracker();
                    instance.Reset();
                }
                return instance;
            }
        }

        Dictionary<string, TimeSpan> durations;
        List<PerformanceEntry> details;
        /// <summary>
        /// Existing collections are cleared in place, so the dictionary returned earlier by
        /// CategoryDurations remains the live one.
        /// </summary>
        public void Reset()
        {
            Track = false;
            if (details != null)
            {
                details.Clear();
            }
            else
            {
                details = new List<PerformanceEntry>();
            }
            if (durations != null)
            {
                durations.Clear();
            }
            else
            {
                durations = new Dictionary<string, TimeSpan>();
            }
        }

        /// <summary>
        /// Example: durations of 2 s and then 3 s for the same category leave a total of 5 s.
        /// </summary>
        protected void AddDuration(string category,  TimeSpan ts)
        {
            if (durations.ContainsKey(category))
            {
                TimeSpan t = durations[category];
                t += ts;
                durations[category] = t;
            }
            else
            {
                durations[category] = ts;
            }
        }
        public bool Track { get; set; }

        public PerformanceEntry CreatePerformanceEntry(string category, string name)
        {
            return new PerformanceEntry(category, name);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a category that no finished entry
        /// has reported yet.
        /// </summary>
        public TimeSpan OverallDuration(string category)
        {
            return durations[category];
        }

        public PerformanceTracker()
        {
        }

        public Dictionary<string, TimeSpan> CategoryDurations { get { return durations; } }

        public class PerformanceEntry
        {
            public PerformanceEntry(string category, string name)
            {
                Category = category;
                Name = name;
            }

            public string Category { get; set; }
            public string Name { get; set; }

            public DateTime Start { get; set; }
            public DateTime End { get; set; }
            public TimeSpan Duration { get; set; }

            public void StartTracking()
            {
                Start = DateTime.Now;
            }

            /// <summary>
            /// Every call adds its Duration to the category total, so a second call adds the span
            /// from the same Start again.
            /// </summary>
            public void FinishTracking()
            {
                End = DateTime.Now;
                Duration = End - Start;
                PerformanceTracker.Instance.AddDuration(Category, Duration);
            }
        }
    }

}
