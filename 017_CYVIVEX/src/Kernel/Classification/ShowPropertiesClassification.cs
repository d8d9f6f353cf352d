/*
 * Marker classification with no behaviour beyond its base, identified by the public fixed GUID
 * that ClassificationUID returns.
 */
using System;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
namespace CYVIVEX.Kernel.Classification
{
    public class ShowPropertiesClassification : BaseClassification, IShowPropertiesClassification
    {
        public static Guid GUID = new Guid("F47ABD78-2EFF-493E-8D00-9A99D4F745A7");
        public ShowPropertiesClassification(string sessionId)
            : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
    }
}
