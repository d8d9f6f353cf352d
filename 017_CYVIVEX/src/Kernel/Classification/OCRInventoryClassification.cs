/*
 * Extends inventory classification with the OCR text scanned from an item, read as the string
 * property SCANNED_OCR_TEXT.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
	public class OCRInventoryClassification : InventoryClassification, IOCRInventoryClassification
	{
		public static Guid GUID = new Guid("A5096607-3013-43BD-BB54-6B849B810496");
		public static string OCR_PROPERTY_NAME = "SCANNED_OCR_TEXT";
		public override Guid ClassificationUID { get { return GUID; } }

		public OCRInventoryClassification(string sessionId)
			: base(sessionId)
		{
		}

		public virtual bool TryGetScannedOCRText(IContent content, out string ocrText)
		{
			ocrText = null;

			IProperty<string> scannedOCRTextProperty;
			if (TryGetProperty<string>(content, OCR_PROPERTY_NAME, out scannedOCRTextProperty))
			{
				// The stored text may be null even when true is returned, so callers need a null
				// check as well as the result.
				ocrText = scannedOCRTextProperty.Value;

				return true;
			}
			return false;
		}
	}
}
