using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an object as a geographical line.
    /// </summary>
    public class LineClassification : GeographyClassification, ILineClassification
    {
        /// <summary>
        ///     Uniquely identifies this class.
        /// </summary>
        private static readonly Guid GUID = new Guid("5741F190-AF37-4C17-9EBE-0103BBF21635");

        /// <summary>
        /// Identifies uniquely this classification.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
    }
}
