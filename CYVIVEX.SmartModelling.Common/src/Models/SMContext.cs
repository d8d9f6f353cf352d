/*
 * Models an application context through five lists: top-level scopes, all scopes, scoped
 * connections, and the queries for root objects and for infrastructure. Each list is a private
 * serialized field behind a getter that creates an empty list whenever the field is null, such as
 * after reading data that lacks it. Clone calls CopyLists on a shallow copy, so the copy gets
 * lists of its own while their items stay shared.
 */
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.ACM;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of an application context (ACM): the scopes it shows (RootScopes at the top,
    /// AllScopes in all), the scoped connections between them, and the queries for its root objects
    /// and its infrastructure.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMContext : SMObject
    {
        /// <summary>
        /// The two scope lists are filled independently; nothing in this class keeps the root
        /// scopes inside AllScopes.
        /// </summary>
        [DataMember]
        private SMCollection<ISMContextScope> _rootScopes = new SMCollection<ISMContextScope>();

        [DataMember]
        private SMCollection<ISMContextScope> _allScopes = new SMCollection<ISMContextScope>();

        [DataMember]
        private SMCollection<SMScopedConnection> _allConnections = new SMCollection<SMScopedConnection>();

        [DataMember]
        private SMCollection<SMQuery> _rootQueries = new SMCollection<SMQuery>();

        [DataMember]
        private SMCollection<SMQuery> _infraQueries = new SMCollection<SMQuery>();

        public SMCollection<ISMContextScope> RootScopes
        {
            get { return _rootScopes ?? (_rootScopes = new SMCollection<ISMContextScope>()); }
        }

        public SMCollection<ISMContextScope> AllScopes
        {
            get { return _allScopes ?? (_allScopes = new SMCollection<ISMContextScope>()); }
        }

        public SMCollection<SMScopedConnection> AllConnections
        {
            get { return _allConnections ?? (_allConnections = new SMCollection<SMScopedConnection>()); }
        }

        public SMCollection<SMQuery> RootQueries
        {
            get { return _rootQueries ?? (_rootQueries = new SMCollection<SMQuery>()); }
        }

        public SMCollection<SMQuery> InfraQueries
        {
            get { return _infraQueries ?? (_infraQueries = new SMCollection<SMQuery>()); }
        }

        protected override void CopyLists()
        {
            // The base call copies the per-language descriptions first. Each line below reads
            // through its getter, which still yields the original's list, or an empty one when it
            // was null, and stores a copy of it.
            base.CopyLists();
            _rootScopes = new SMCollection<ISMContextScope>(RootScopes);
            _allScopes = new SMCollection<ISMContextScope>(AllScopes);
            _allConnections = new SMCollection<SMScopedConnection>(AllConnections);
            _rootQueries = new SMCollection<SMQuery>(RootQueries);
            _infraQueries = new SMCollection<SMQuery>(InfraQueries);
        }
    }
}
