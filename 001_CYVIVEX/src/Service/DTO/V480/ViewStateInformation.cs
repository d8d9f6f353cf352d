using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V480
{
    [DataContract]
    [Serializable]
    /// <summary>
    ///
    /// </summary>
    public class ViewStateInformation
    {
        private const string STR_ONLINE = "ONLINE";
        private const string STR_OFFLINE = "OFFLINE";
        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        /// <value>
        /// The application.
        /// </value>
        [DataMember]
        public string Application { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        [DataMember]
        public string Context { get; set; }

        /// <summary>
        /// Gets or sets if cache is online or not
        /// </summary>
        [DataMember]
        public bool Online { get; set; }

        /// <summary>
        /// Gets or sets number of cached objects 
        /// </summary>
        [DataMember]
        public Nullable<int> CachedObjects { get; set; }

        /// <summary>
        /// Gets or sets the number of cached relations
        /// </summary>
        [DataMember]
        public Nullable<int> CachedRelations { get; set; }

        /// <summary>
        /// Gets or sets online since
        /// </summary>
        [DataMember]
        public Nullable<DateTime> OnlineSince { get; set; }

        /// <summary>
        /// Gets or sets evaluation scheduled
        /// </summary>
        [DataMember]
        public Nullable<DateTime> EvaluationScheduled { get; set; }

        /// <summary>
        /// Gets or sets evaluation started
        /// </summary>
        [DataMember]
        public Nullable<DateTime> EvaluationStarted { get; set; }

        /// <summary>
        /// Gets or sets last update triggered
        /// </summary>
        [DataMember]
        public Nullable<DateTime> LastUpdateTriggered { get; set; }

        public override string ToString()
        {
            // Null counts print as 0 and missing times as "-". The "null ?? "-"" applies only
            // inside the false branch, so it yields "-".
            return "Cache State " + (Online ? STR_ONLINE : STR_OFFLINE) + " for Application: " + (Application?.ToString() ?? "-") + ", Context: " + (Context?.ToString() ?? "-") + ". "+
                String.Format("\n\t{0} objects cached. \n\t{1} relations cached. ",CachedObjects??0,CachedRelations??0) + 
                "\n\tOnline Since: " + (OnlineSince.HasValue ? OnlineSince.GetValueOrDefault().ToString() : null ?? "-") + ". " +
                "\n\tScheduled: " + (EvaluationScheduled.HasValue ? EvaluationScheduled.GetValueOrDefault().ToString() : null ?? "-") + ". " +
                "\n\tEvaluation started: " + (EvaluationStarted.HasValue ? EvaluationStarted.GetValueOrDefault().ToString() : null ?? "-") + ". " +
                "\n\tLast cache update triggered at " + (LastUpdateTriggered.HasValue ? LastUpdateTriggered.GetValueOrDefault().ToString() : null ?? "-") + ".";
        }
    }
}
