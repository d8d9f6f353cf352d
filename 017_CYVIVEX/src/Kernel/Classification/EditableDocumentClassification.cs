/*
 * Adds an editable flag to file document classification, read from the nullable boolean property
 * EDIT_FILE_ALLOWED.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
	internal class EditableDocumentClassification : FileDocumentClassification, IEditableDocumentClassification
	{
		public static Guid GUID = new Guid("C084A457-F100-40EB-88BD-843FD7F402D4");
		public static string EDITABLEDOCUMENTPROPERTY_NAME = "EDIT_FILE_ALLOWED";
		public override Guid ClassificationUID { get { return GUID; } }

		public EditableDocumentClassification(string sessionId)
			: base(sessionId)
		{
		}

		public bool TryGetEditable(IContent content, out bool fileEditable)
		{
			fileEditable = false;
			
			IProperty<bool?> editableProperty;
			if (TryGetProperty<bool?>(content, EDITABLEDOCUMENTPROPERTY_NAME, out editableProperty))
			{
				// A found property with a null value yields true with fileEditable false, so an
				// unset value and an explicit false look the same to callers.
				fileEditable = editableProperty.Value.HasValue ? editableProperty.Value.Value : false;

				return true;
			}
			return false;
		}
	}
}
