/*
 * Models an application as its list of contexts, which is created again if missing after reading
 * and copied when the model is cloned.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of an application (ACM): the contexts it offers.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMApplication : SMObject
    {
        [DataMember]
        private SMCollection<SMContext> _contexts = new SMCollection<SMContext>();

        public SMCollection<SMContext> Contexts
        {
            get { return _contexts ?? (_contexts = new SMCollection<SMContext>()); }
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            // Runs on a fresh shallow copy, so Contexts still returns the original's list; copying
            // it separates the clone's list from the original's.
            _contexts = new SMCollection<SMContext>(Contexts);
        }
    }
}
