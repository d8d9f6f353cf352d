using System.Linq;
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A query scoped into an application context, with the scoped form of each of its items.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMScopedQuery : SMScopedObject<SMQuery>, ISMContextScope
    {
        [DataMember]
        private SMCollection<SMScopedQueryItem> _scopedQueryItems = new SMCollection<SMScopedQueryItem>();

        [DataMember]
        public SMContext Context { get; set; }

        /// <summary>
        /// The class the query looks for.
        /// </summary>
        public SMMetaClass TargetMetaClass
        {
            get { return SMObject?.FilterClass; }
        }

        public SMCollection<SMScopedQueryItem> ScopedQueryItems
        {
            get { return _scopedQueryItems ?? (_scopedQueryItems = new SMCollection<SMScopedQueryItem>()); }
        }

        /// <summary>
        /// Brings ScopedQueryItems in line with the query's items: each query item gets a scoped
        /// item (existing ones are kept), and scoped items whose query item is gone are dropped.
        /// </summary>
        public void FillInScopedQueryItemsFromQuery()
        {
            var queryItems = SMObject != null ? SMObject.QueryItems.ThreadsafeCopy() : new System.Collections.Generic.List<SMQueryItem>();
            lock (ScopedQueryItems.SyncRoot)
            {
                ScopedQueryItems.RemoveAll(sqi => sqi.SMObject == null || !queryItems.Any(qi => qi.SoftEquals(sqi.SMObject)));
                foreach (var queryItem in queryItems)
                {
                    if (!ScopedQueryItems.Any(sqi => sqi.SMObject.SoftEquals(queryItem)))
                        ScopedQueryItems.Add(CommonAccess.SmartModelFactory.CreateScopedQueryItemSmartModel(queryItem, this));
                }
            }
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _scopedQueryItems = new SMCollection<SMScopedQueryItem>(ScopedQueryItems);
        }
    }
}
