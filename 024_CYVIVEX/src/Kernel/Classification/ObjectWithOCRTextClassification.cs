/*
 * Gives collectable content an OCR text that can be read and written through the OCRTEXT property.
 * Both accessors go through TryGetProperty<string>. PropertyNames returns only OCRTEXT and does
 * not append the inherited names.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class ObjectWithOCRTextClassification : CollectableClassification, IObjectWithOCRTextClassification
    {
        public static Guid GUID = new Guid("672AFCE4-3DF4-4A61-A965-0BC4880E6ADE");
        public static string OCRTEXT_PROPERTY_NAME = "OCRTEXT";

        #region IObjectWithOCRTextClassification Members

        public bool TryGetOCRText(IContent content, out string ocrText)
        {
            ocrText = null;
            Property<string> propOCRtext;
            if (TryGetProperty<string>(content, OCRTEXT_PROPERTY_NAME, out propOCRtext))
            {
                ocrText = propOCRtext.Value;
                return true;
            }
            return false;
        }

        public bool TrySetOCRText(IContent content, string barcode)
        {
            Property<string> propOCRtext;
            // The setter can only change a property that the lookup finds; if the lookup fails,
            // nothing is written and false is returned. The barcode parameter is the value written
            // into OCRTEXT.
            if (TryGetProperty<string>(content, OCRTEXT_PROPERTY_NAME, out propOCRtext))
            {
                propOCRtext.Value = barcode;
                return true;
            }
            return false;
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get { return new[] {OCRTEXT_PROPERTY_NAME}; }
        }

        #endregion
    }
}
