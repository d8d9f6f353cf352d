/*
 * Reads the text content of a text file document from the string property TEXTCONTENT; the getter
 * is virtual, so subclasses may change how the text is obtained.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    internal class TextDocumentClassification : FileDocumentClassification, ITextDocumentClassification
    {
        public static Guid GUID = new Guid("03192CE1-8D97-4FBD-9DBE-E63A66422C84");
        public static String TEXTCONTENT_PROPERTY_NAME = "TEXTCONTENT";
        public override Guid ClassificationUID { get { return GUID; } }

        public TextDocumentClassification(string sessionId)
            : base(sessionId)
        {
        }

        public virtual bool TryGetDocumentText(IContent content, out string text)
        {
            text = null;

            IProperty<string> TextProperty;
            if (TryGetProperty<string>(content, TEXTCONTENT_PROPERTY_NAME, out TextProperty))
            {
                // Text may be null while true is returned, meaning the property exists but holds
                // no value.
                text = TextProperty.Value;

                return true;
            }
            return false;
        }
    }
}
