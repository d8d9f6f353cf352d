/*
 * Manages the ISTEMPLATE flag that marks content as a template, and decides whether that flag may
 * be changed. The private IsEditable overload does the check and also hands back the property it
 * found. SetIsTemplate writes to that same property only after the check passes, while the public
 * overload discards it. GetIsTemplate reads the flag without any rights or lock check.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Legt fest, dass ein Content als Template verwendet wird. Dann kommt ein Parameter dazu, der im Content
    /// festlegt, ob das Dokument ein Template ist oder nicht.
    /// </summary>
    public class TemplatableDataClassification : BaseClassification, ITemplatableDataClassification
    {
        public static Guid GUID = new Guid("49749FE8-0338-4910-A730-2660C74577B6");
        public static string IS_TEMPLATE_PROPERTY_NAME = "ISTEMPLATE";

        public TemplatableDataClassification(string sessionId) : base(sessionId)
        {

        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        public bool? IsEditable(IContent content)
        {
            IProperty<bool?> isTemplateProperty = null;
            return IsEditable(content, out isTemplateProperty);
        }

        /// <summary>
        /// Returns null when the classification does not apply or the property is absent; otherwise
        /// it returns whether the flag may be written. A locked property gives false. An unlocked
        /// property gives true unless its rights definition names a right other than ReadWrite. For
        /// example, unlocked with the right unset gives true, and unlocked with a non-ReadWrite
        /// right gives false.
        /// </summary>
        private bool? IsEditable(IContent content, out IProperty<bool?> isTemplateProperty)
        {            
            bool fullFills;
            if (FullfilledBy(content as IWinXContent) && TryGetProperty<bool?>(content, IS_TEMPLATE_PROPERTY_NAME, out isTemplateProperty) && isTemplateProperty != null)
            {
                IHasRightDefinition rightDefinition = isTemplateProperty as IHasRightDefinition;
                if (isTemplateProperty.MetaProperty.Lockstatus != LockStatus.Locked)
                {
                    fullFills = rightDefinition == null || rightDefinition.Right == UserRights.ReadWrite || !rightDefinition.Right.HasValue;
                }
                else
                {
                    fullFills = false;
                }
                return fullFills;
            }
            else
            {
                // The out property is cleared here, so callers get no property when the check did
                // not apply.
                isTemplateProperty = null;
                return null;
            }
        }

        /// <summary>
        /// Legt fest, ob ein Content als Vorlage dient
        /// </summary>
        public bool GetIsTemplate(IContent content)
        {           
            bool? value;           
            // A missing or null flag counts as not a template.
            return FullfilledBy(content as IWinXContent) && TryGetValue(content, IS_TEMPLATE_PROPERTY_NAME, out value) && value.HasValue && value.Value;           
        }

        public void SetIsTemplate(IWinXContent templatableContent, bool? isTemplate)
        {
            IProperty<bool?> isTemplateProperty = null;
            bool? isEditable = IsEditable(templatableContent, out isTemplateProperty);
            // The write is dropped without notice when the check returns null or false; a null
            // isTemplate is stored as null.
            if (isEditable.HasValue && isEditable.Value && isTemplateProperty != null)
            {
                isTemplateProperty.Value = isTemplate;
            }
        }
    }
}
