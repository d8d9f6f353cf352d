/*
 * Exposes one visibility flag of content items through the shared classification base. The
 * property name is preloaded so that TryGetIsVisible can read it through the base TryGetValue
 * lookup under this classification's id.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class ARItemVisibilityClassification : BaseClassification, IARItemVisibilityClassification
    {
        public static Guid uid = new Guid("6C112C96-AD18-4594-86D3-906C5E480626");
        public static string ARITEM_VISIBILITY_PROPERTY = "ARITEM_VISIBLE";

        public ARItemVisibilityClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => uid;

        protected override IEnumerable<string> PropertiesToPreload => new string[] { ARITEM_VISIBILITY_PROPERTY };

        /// <summary>
        /// Passes the base lookup's result through unchanged, so callers should check both the
        /// return value and whether isVisible has a value.
        /// </summary>
        public bool TryGetIsVisible(IWinXContent content, out bool? isVisible)
        {
            return TryGetValue(content, ARITEM_VISIBILITY_PROPERTY, out isVisible);
        }
    }
}
