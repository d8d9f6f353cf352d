/*
 * Describes the exclusive access classification, which declares three meta properties and fills
 * them for content whose origin object implements IExclusiveAccessItem. SetAdditionalInformation
 * asks the environment's checkout manager for the item's status and takes the timestamp and user
 * details from that status when present. It then passes them, together with the item's checkout
 * permission, to the base class's InternalSetAdditionalValues. Its inheritance string is an
 * interface name rather than a parent classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.ExclusiveAccess;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for Exclusive Access Classification
    /// </summary>
    public class ExclusiveAccessClassification : BaseExclusiveAccessClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("599BA9C9-CC5F-4BC9-B78D-E43C87697CD5");

        public static Guid ENABLED_METAPROPERTY_UID = new Guid("ea739eac-c39e-4afc-9396-ac6b63ddba9d");
        public static Guid CHECKOUT_TS_METAPROPERTY_UID = new Guid("6d205ed8-76b3-4111-8a2d-0e242fccd5b5");
        public static Guid CHECKOUT_USER_ID_METAPROPERTY_UID = new Guid("dd9fdfa0-2fbf-4376-b3a1-27a03b6222a8");

        /// <summary>
        /// Type-Based-Function to ensure high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public ExclusiveAccessClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYCLS_EXCLUSIVE_ACCESS";
            this.CodedNamespace = "System.Classification.Content";
            this.CodedDescription = "Exclusive Access Classification Object";
            DefineMetaProperties(new List<Guid>() { ENABLED_METAPROPERTY_UID, CHECKOUT_TS_METAPROPERTY_UID, CHECKOUT_USER_ID_METAPROPERTY_UID });
        }

        /// <summary>
        /// Ignores the prefix and always returns the full type name of IExclusiveAccessItem.
        /// </summary>
        public override string InheritanceString(string prefix)
        {
            return typeof(IExclusiveAccessItem).FullName;
        }

        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            // Content that is null, has no origin object, or whose origin does not implement
            // IExclusiveAccessItem is left untouched.
            if (content != null && content.OriginContent != null && content.OriginContent is IExclusiveAccessItem)
            {
                DateTime? checkoutTimeStamp = null;
                Guid? checkoutUserId = null;
                string checkoutUserDisplayString = null;

                IExclusiveAccessItem eaContent = (IExclusiveAccessItem)content.OriginContent;
                CheckOutStatus status = Environment.GetCheckOutManager().GetStatus(eaContent);

                // With no status, or a status without a CheckedOutBy user, the missing values stay
                // null and are passed on as null.
                if (status != null)
                {
                    checkoutTimeStamp = status.CheckedOutTS;

                    if (status.CheckedOutBy != null)
                    {
                        checkoutUserId = status.CheckedOutBy.UID;
                        checkoutUserDisplayString = status.CheckedOutBy.DisplayString;
                    }
                }

                // CheckOutAllowed is called with null, and its result is passed along with the
                // three checkout values.
                InternalSetAdditionalValues(content, eaContent.CheckOutAllowed(null), checkoutTimeStamp, checkoutUserId, checkoutUserDisplayString);
            }
        }
    }
}
