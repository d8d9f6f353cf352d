/*
 * Marker classification with no behaviour beyond its base; its GUID field is private, so other
 * code can reach the identifier only through ClassificationUID.
 */
using System;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class RemainAtCreationClassification : BaseClassification, IRemainAtCreationClassification
    {
        private static readonly  Guid GUID = new Guid("8F341BB3-C50E-467F-8528-A38300BBC563");

        public RemainAtCreationClassification(string sessionId)
            : base(sessionId)
        {
        }

       
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

    }
}
