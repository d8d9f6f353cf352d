/*
 * Reads a popup's active flag and writes its dismissed flag through the collectable classification
 * base, which preloads both property names.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class PopupClassification : CollectableClassification, IPopupClassification
    {
        public static Guid GUID = new Guid("B11F7384-76AE-4D7B-86E9-CD046C94D5CF");
        public static string ISACTIVE_PROPERTY_NAME = "ISACTIVE";
        public static string ISDISMISSED_PROPERTY_NAME = "ISDISMISSED";

        public PopupClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => PopupClassification.GUID;

        protected override IEnumerable<string> PropertiesToPreload => new string[] { ISACTIVE_PROPERTY_NAME, ISDISMISSED_PROPERTY_NAME };

        /// <summary>
        /// Passes the base lookup's result through, so callers should check both the return value
        /// and whether isActive has a value.
        /// </summary>
        public bool TryGetIsActive(IContent content, out bool? isActive)
        {
            return TryGetValue(content, ISACTIVE_PROPERTY_NAME, out isActive);
        }

        /// <summary>
        /// Stores the flag as a nullable bool and stamps the write with local time from
        /// DateTime.Now rather than UTC; the return value is the base setter's outcome.
        /// </summary>
        public bool TrySetDismissed(IContent content, bool dismissed)
        {
            return TrySetValue<bool?>(content, dismissed, ISDISMISSED_PROPERTY_NAME, DateTime.Now);
        }
    }
}
