/*
 * Exclusive access classification whose check-out state comes from the content item itself: the
 * origin content must implement ICustomizableExclusiveAccessItem, and its GetCheckOutStatus result
 * is copied into the DTO's exclusive-access properties through the inherited
 * InternalSetAdditionalValues. Its parent meta class is ExclusiveAccessClassification, resolved
 * through the data factory on each read.
 */
using System;
using CYVIVEX.Service;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Kernel.ExclusiveAccess;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// 'Move'-'Exclusive Access' Classification, with meta properties to check if a content is 'Enabled', has any 'CheckedOutTs', and if so who checked-out it
    /// </summary>
    public class CustomExclusiveAccessClassification : BaseExclusiveAccessClassification
    {
        public static Guid CUSTOM_GUID = new Guid("05896C7F-E599-43DD-AD10-571B3F6796A4");

        public CustomExclusiveAccessClassification(CYVIVEXEnvironment environment) : base(CUSTOM_GUID, environment)
        {
            CodedName = "SYCLS_CUSTOM_EXCLUSIVE_ACCESS";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Custom Exclusive Access Classification Object";

            // Runs after the base constructor, which already received the same GUID and
            // environment.
            InitUidAndEnvironment(CUSTOM_GUID, environment);
        }

        public override MetaClass Inheritance
        {
            get { return Environment.CYVIVEXDataFactory().MetaClass(ExclusiveAccessClassification.GUID); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Ignores the prefix and always returns the interface's full name.
        /// </summary>
        public override string InheritanceString(string prefix)
        {
            return typeof(ICustomizableExclusiveAccessItem).FullName;
        }

        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            // Content whose origin does not implement the interface is left untouched.
            if (content != null
                && content.OriginContent != null
                && content.OriginContent as ICustomizableExclusiveAccessItem != null)
            {
                //We need to load the current status
                Nullable<DateTime> checkOutTS = null;
                Nullable<System.Guid> login = null;
                string loginString = null;
                var accessItem = content.OriginContent as ICustomizableExclusiveAccessItem;
                // A null status leaves timestamp, user and display string all null, which clears
                // those properties.
                var status = accessItem.GetCheckOutStatus();
                if (status != null)
                {
                    checkOutTS = status.CheckedOutTS;
                    if (status.CheckedOutBy != null)
                    {
                        login = (Nullable<System.Guid>)(status.CheckedOutBy.UID);
                        loginString = status.CheckedOutBy.DisplayString;
                    }
                }

                // enabled is always passed as false here, so the ENABLED property is set to false
                // and recorded in the version info on every call.
                InternalSetAdditionalValues(content, false, checkOutTS, login, loginString);
            }
        }
    }
}
