/*
 * Defines the plain document classification, which adds nothing to its base beyond a fixed
 * classification GUID and is extended by the thumbnailed document classification.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public class DocumentClassification : BaseClassification, IDocumentClassification
    {
        public static Guid GUID = new Guid("09760801-26D0-4597-90DF-3FD532931097");
        public override Guid ClassificationUID { get { return GUID; } }
        
        public DocumentClassification(string sessionId)
            : base(sessionId)
        {
        }
    }
}
