/*
 * Reuses all offline query behaviour, including processor routing and the meta class index, under
 * a separate classification id for template queries.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    internal class OfflineTemplateQueryClassification : OfflineQueryClassification, IOfflineTemplateQueryClassification
    {
        public static Guid GUID = new Guid("0C56930E-E42D-4B1C-8CE6-11B1316558F5");

        public OfflineTemplateQueryClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => GUID;
    }
}
