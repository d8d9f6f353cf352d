/*
 * Adds readable text content to file documents. PropertyNames lists TEXTCONTENT before the names
 * inherited from FileDocumentClassification, and TryGetDocumentText returns that property's string
 * value.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class TextDocumentClassification : FileDocumentClassification, ITextDocumentClassification
    {
        public static Guid GUID = new Guid("03192CE1-8D97-4FBD-9DBE-E63A66422C84");

        public static string TEXTCONTENT_PROPERTY_NAME = "TEXTCONTENT";

        #region ITextDocumentClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                var returnValue = new List<string>();
                returnValue.Add(TEXTCONTENT_PROPERTY_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        public virtual bool TryGetDocumentText(IContent content, out string text)
        {
            text = null;
            Property<string> propText;
            // True means the property was found, yet text may still be null if the property holds
            // null. When the lookup fails, text is null and false is returned.
            if (TryGetProperty(content, TEXTCONTENT_PROPERTY_NAME, out propText))
            {
                text = propText.Value;
                return true;
            }
            return false;
        }

        #endregion
    }
}
