/*
 * Supplies the base editable file document meta class with the V430a UID of the edit-file-allowed
 * property through an overridden getter.
 */
namespace CYVIVEX.Data.SystemDefinitions.V430a
{
    public class CustomEditableFileDocumentMetaClass_V430a : CustomEditableFileDocumentMetaClass
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor.
        /// </summary>
        public CustomEditableFileDocumentMetaClass_V430a(Kernel.CYVIVEXEnvironment environment, FileDocumentMetaClass parent) : base(environment, parent)
        {
        }

        protected override System.Guid GetEditFileAllowedPropertyUid()
        {
            return DocumentMetaProperties_V430a.PROPERTY_UID_EDIT_FILE_ALLOWED;
        }
    }
}
