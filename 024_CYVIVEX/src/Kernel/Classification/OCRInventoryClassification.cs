/*
 * Extends the inventory classification with scanned OCR text. PropertyNames puts SCANNED_OCR_TEXT
 * ahead of the inherited names, and TryGetScannedOCRText reads that property as a string.
 */
using CYVIVEX.Abstract.Content;
using System.Collections.Generic;
using System;
namespace CYVIVEX.Kernel.Classification
{
    public class OCRInventoryClassification : InventoryClassification, IOCRInventoryClassification
    {
        public static Guid GUID = new Guid("A5096607-3013-43BD-BB54-6B849B810496");
        /// <summary>
        /// This name differs from the OCRTEXT name used by ObjectWithOCRTextClassification, so the
        /// two classifications read separate properties.
        /// </summary>
        public static string OCR_PROPERTY_NAME = "SCANNED_OCR_TEXT";


        #region IOCRInventoryClassification Members

        /// <summary>
        /// Identifies uniquely this classification.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                List<string> returnValue = new List<string>();
                returnValue.Add(OCR_PROPERTY_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        public virtual bool TryGetScannedOCRText(IContent content, out string ocrText)
        {
            ocrText = null;
            Property<string> propOCRtext;
            // Returns true whenever the property is found, even if its value is null. ocrText is
            // null both in that case and when the lookup fails, so only the result distinguishes
            // them.
            if (TryGetProperty<string>(content, OCR_PROPERTY_NAME, out propOCRtext))
            {
                ocrText = propOCRtext.Value;
                return true;
            }
            return false;
        }
        #endregion
    }

}
