/*
 * Meta-property classification identified by a fixed GUID. It keeps the session id in a private
 * field instead of passing it to a base constructor.
 */
using System;

using CYVIVEX.Abstract.Content;


namespace CYVIVEX.Kernel.Classification
{
    public class LiveValueClassification : MetaPropertyClassification, ILiveValueClassification
    {
        public static Guid CLASSIFICATIONID = new Guid("5E5B8B25-AB79-4743-A7DB-F1CFC914CE19");
        private string sessionId;

        public LiveValueClassification(string sessionId)
        {
            this.sessionId = sessionId;
        }

        #region IClassification Members
        /// <summary>
        /// Returns the static id declared above.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return CLASSIFICATIONID; }
        }
        #endregion
    }
}
