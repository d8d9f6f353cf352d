using System;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// One row of UST_CHANGE_NOTIFICATION: the instance (ID, META_ID) another session changed,
    /// when (TS), by which session, and the running notification number NNR.
    /// </summary>
    public class ChangeNotification
    {
        public long NNR { get; set; }

        public Guid ID { get; set; }

        public Guid META_ID { get; set; }

        public DateTime TS { get; set; }

        public Guid Session { get; set; }
    }
}
