/*
 * Reads a nullable integer STATUSCOLOR property from content. The classification is identified by
 * a fixed GUID.
 */
using System;

using CYVIVEX.Abstract.Content;


namespace CYVIVEX.Kernel.Classification
{
    internal class StatusColorClassification : BaseClassification, IStatusColorClassification
    {
        public readonly static Guid GUID = new Guid("1E84CF6C-CF6D-49B7-8EAF-C013CB384DC5");
        public readonly static string STATUSCOLOR_NAME = "STATUSCOLOR";

        public StatusColorClassification(string sessionId)
            : base(sessionId)
        { }

        #region BaseClassification Members
        public override Guid ClassificationUID
        {
            get { return StatusColorClassification.GUID; }
        }
        #endregion

        #region IStatusColorClassification
        /// <summary>
        /// Returns the raw nullable value. A missing property and a property with no value both
        /// leave statusColor null, so callers must use the return value to tell the two apart.
        /// </summary>
        public virtual Boolean TryGetStatusColor(IContent content, out Int32? statusColor)
        {
            statusColor = null;
            IProperty<Int32?> property;
            if (BaseClassification.TryGetProperty<int?>(content, StatusColorClassification.STATUSCOLOR_NAME, out property))
            {
                statusColor = property.Value;
                return true;
            }

            return false;
        }
        #endregion
    }
}
