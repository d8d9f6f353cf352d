/*
 * Builds readable labels for content objects: GetDisplayString joins display strings, and
 * GetHierarchyText climbs the parent chain via the session's data provider, prepending each label.
 */
using System;
using System.Linq;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
    public static class ContentUtils
    {
        private const string EMPTY_CONTENT_TEXT = "?";
        private const string DISPLAY_STRING_SEPERATOR_TEXT = " ";
        private const string HIERARCHY_SEPERATOR_TEXT = " > ";

        public static string GetHierarchyText(Guid contentUid, string sessionId)
        {
            return GetHierarchyText(Kernel.Kernel.GetDataProvider(sessionId).GetLocalContentObject(contentUid), sessionId);
        }

        public static string GetHierarchyText(IWinXContent c, string sessionId = null)
        {
            var displayString = string.Empty;
            var provider = Kernel.Kernel.GetDataProvider(sessionId);

            while (c != null)
            {
                // Prepending from leaf to root makes a non-empty result start with the separator:
                // root A with child B gives " > A > B".
                displayString = HIERARCHY_SEPERATOR_TEXT + GetDisplayString(c) + displayString;

                // Follows only the first parent; missing parents or a missing provider end the
                // walk here.
                if (c.ParentUIDs != null && c.ParentUIDs.Count >= 1 && provider != null) c = provider.GetLocalContentObject(c.ParentUIDs.First());
                else c = null;
            }

            return displayString;
        }

        public static string GetDisplayString(IWinXContent c)
        {
            return GetDisplayString(c == null ? null : c.DisplayStrings);
        }

        public static string GetDisplayString(string[] displayStrings)
        {
            string result = null;
            if (displayStrings != null)
            {
                result = string.Join(DISPLAY_STRING_SEPERATOR_TEXT, displayStrings);
            }
            // Null input, or a join that is only blanks such as two empty strings, falls back to
            // "?".
            if(!string.IsNullOrWhiteSpace(result))
                return result;
            return EMPTY_CONTENT_TEXT;
        }
    }
}
