using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an item as a Document 
    /// </summary>
    public class DocumentClassification : BaseClassification, IDocumentClassification
    {
        /// <summary>
        ///     Uniquely identifies this class.
        /// </summary>
        public static Guid GUID = new Guid("09760801-26D0-4597-90DF-3FD532931097");

        #region IDocumentClassification Members

        /// <summary>
        /// Adds no property names, so which content matches depends on the base classification
        /// rules.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        #endregion
    }
}
