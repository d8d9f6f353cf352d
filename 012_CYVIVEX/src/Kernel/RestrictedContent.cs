/*
 * Serves as the base for content that carries a restriction level, stored as an int system
 * property and exposed as a PresetRestrictionLevel.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Kernel
{
    public abstract class RestrictedContent : ContentClass
    {
        #region -- Properties ----------------------------------------------------------------

        /// <summary>
        /// Returns the retriction level for the current vessel.
        /// </summary>
        public virtual PresetRestrictionLevel Restriction
        {
            get
            {
                if (TryGetPropertyValue(SystemStrings.RESTRICTION, out int restrictionValue))
                {
                    // A stored int with no matching enum member is treated like a missing or
                    // unreadable value, and all three give Open.
                    if (Enum.IsDefined(typeof(PresetRestrictionLevel), restrictionValue))
                    {
                        return (PresetRestrictionLevel)restrictionValue;
                    }
                }
                return PresetRestrictionLevel.Open;
            }
            // Stores the underlying int of the enum, the form the getter reads back and checks.
            set { TrySetPropertyValue(SystemStrings.RESTRICTION, (int)value); }
        }

        #endregion // Properties

        #region Construction and Destruction ------------------------------------------------------
        protected RestrictedContent() : base()
        {
        }

        #endregion Construction and Destruction
    }
}
