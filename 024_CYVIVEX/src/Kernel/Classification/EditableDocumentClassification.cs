/*
 * Adds an edit-allowed flag to the file-document classification. PropertyNames puts
 * EDIT_FILE_ALLOWED ahead of the names inherited from FileDocumentClassification, and
 * TryGetEditable reads that flag as a nullable bool.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    internal class EditableDocumentClassification : FileDocumentClassification, IEditableDocumentClassification
    {
        public static Guid GUID = new Guid("C084A457-F100-40EB-88BD-843FD7F402D4");
        public static string EDITABLEDOCUMENTPROPERTY_NAME = "EDIT_FILE_ALLOWED";

        #region IEditableDocumentClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                var returnValue = new List<string>();
                returnValue.Add(EDITABLEDOCUMENTPROPERTY_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        public bool TryGetEditable(IContent content, out bool fileEditable)
        {
            fileEditable = false;
            Property<bool?> prop;
            if (TryGetProperty(content, EDITABLEDOCUMENTPROPERTY_NAME, out prop))
            {
                // A found property holding null reads as false yet still returns true. So true
                // means only that the property was found, not that editing is allowed.
                fileEditable = prop.Value != null ? prop.Value.Value : false;
                return true;
            }
            return false;
        }

        #endregion
    }
}
