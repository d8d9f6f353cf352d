/*
 * Shared base for exclusive-access classifications: the constructor declares the enabled flag,
 * checkout timestamp and checkout user ID as autonomous properties, and
 * InternalSetAdditionalValues lets a subclass push a computed check-out state into a content DTO.
 * Each property value is recognized by its value type together with either its tag name or its
 * meta property ID, using the inherited IsRequiredProperty.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class BaseExclusiveAccessClassification : AutonomousClassification
    {
        protected BaseExclusiveAccessClassification
            (
            Guid uid,
            CYVIVEXEnvironment environment
            ) : base(uid, environment)
        {
            // Uses the meta property IDs of ExclusiveAccessClassification, so
            // IsAutonmousPropertyUID reports these three UIDs for every subclass.
            AutonomousPropertyIDs = new List<Guid>
            {
                ExclusiveAccessClassification.ENABLED_METAPROPERTY_UID,
                ExclusiveAccessClassification.CHECKOUT_TS_METAPROPERTY_UID,
                ExclusiveAccessClassification.CHECKOUT_USER_ID_METAPROPERTY_UID
            };
        }

        /// <summary>
        /// Tag names tried before the IDs when recognizing the three properties.
        /// </summary>
        public const string ENABLED_PROPERTY_NAME = "ENABLED";
        public const string CHECKOUT_TS_PROPERTY_NAME = "CHECKOUT_TS";
        public const string CHECKOUT_USER_ID_PROPERTY_NAME = "CHECKOUT_USER_ID";

        private bool IsEnabledProperty(PropertyValue item)
        {
            return IsRequiredProperty<TypePropertyValue<Nullable<bool>>>
                (item, ENABLED_PROPERTY_NAME, ExclusiveAccessClassification.ENABLED_METAPROPERTY_UID);
        }

        private bool IsCheckedOutTSProperty(PropertyValue item)
        {
            return IsRequiredProperty<TypePropertyValue<Nullable<DateTime>>>
                (item, CHECKOUT_TS_PROPERTY_NAME, ExclusiveAccessClassification.CHECKOUT_TS_METAPROPERTY_UID);
        }

        private bool IsCheckedOutByProperty(PropertyValue item)
        {
            return IsRequiredProperty<GuidPropertyValue>
                (item, CHECKOUT_USER_ID_PROPERTY_NAME, ExclusiveAccessClassification.CHECKOUT_USER_ID_METAPROPERTY_UID);
        }

        /// <summary>
        /// Sets Value and DisplayValue on each matching property and records the same value through
        /// AddAdditionalVersionInfo; the else-if chain means each property value updates at most
        /// one field. Null content or a null PropertyValues list leaves the DTO as it was.
        /// </summary>
        protected void InternalSetAdditionalValues(CYVIVEX.Service.DTO.V240.CyvivexContent content, bool enabled, Nullable<DateTime> checkOutTS, Nullable<System.Guid> login, string loginString)
        {
            if (content != null && content.PropertyValues != null)
            {
                foreach (PropertyValue value in content.PropertyValues)
                {
                    //We update the checked out information if wanted
                    if (IsEnabledProperty(value))
                    {
                        ((TypePropertyValue<Nullable<bool>>)value).Value = enabled;
                        ((TypePropertyValue<Nullable<bool>>)value).DisplayValue = enabled.ToString();
                        content.AddAdditionalVersionInfo(value.MetaPropertyID, enabled);
                    }
                    else if (IsCheckedOutTSProperty(value))
                    {
                        ((TypePropertyValue<Nullable<DateTime>>)value).Value = checkOutTS;
                        ((TypePropertyValue<Nullable<System.DateTime>>)value).DisplayValue = checkOutTS.HasValue ? checkOutTS.Value.ToString(Environment.SystemFormatString(PropertyTypes.DateTime))
                            : null;
                        // A null timestamp clears Value and DisplayValue but adds no version info,
                        // whereas the non-nullable enabled flag is recorded every time.
                        if (checkOutTS.HasValue)
                            content.AddAdditionalVersionInfo(value.MetaPropertyID, checkOutTS.Value);
                    }
                    else if (IsCheckedOutByProperty(value))
                    {
                        ((GuidPropertyValue)value).Value = login;
                        ((GuidPropertyValue)value).DisplayValue = loginString;
                        // Same rule for the user; loginString becomes the display value even when
                        // login is null.
                        if (login.HasValue)
                            content.AddAdditionalVersionInfo(value.MetaPropertyID, login.Value);
                    }
                }
            }
        }
    }
}
