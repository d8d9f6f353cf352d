/*
 * Marker classification with no behaviour beyond its base, identified by the public fixed GUID
 * that ClassificationUID returns.
 */
using System;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
namespace CYVIVEX.Kernel.Classification
{
    public class ShowDocumentsClassification : BaseClassification, IShowDocumentsClassification
    {
        public static Guid GUID = new Guid("3201EA50-88A8-4CB7-B3D7-2C9A1646167A");
        public ShowDocumentsClassification(string sessionId)
            : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
    }
}
