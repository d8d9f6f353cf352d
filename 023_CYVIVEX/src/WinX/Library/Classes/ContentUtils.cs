/*
 * Builds the texts sync logs show for a content object. GetHierarchyText climbs from the content
 * through the first parent UID at each level, asking the kernel's data provider for that parent,
 * and prepends each level's display text. The climb stops when a content has no parents, when no
 * provider is set, or when the provider hands back null.
 */
using System;
using System.Linq;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Texts the sync logs show for a content: its display strings, and its path from the root through the first parents
    /// the kernel's data provider holds.
    /// </summary>
    public static class ContentUtils
    {
        private const string EMPTY_CONTENT_TEXT = "?";
        private const string DISPLAY_STRING_SEPERATOR_TEXT = " ";
        private const string HIERARCHY_SEPERATOR_TEXT = " > ";

        public static string GetHierarchyText(Guid contentUid)
        {
            return GetHierarchyText(Kernel.Kernel.DataProvider.GetLocalContentObject(contentUid));
        }

        public static string GetHierarchyText(IWinXContent c)
        {
            var displayString = string.Empty;
            var provider = Kernel.Kernel.DataProvider;

            while (c != null)
            {
                // Prepending puts the root first: a child "Pump" under the root "Plant" gives " >
                // Plant > Pump", with a leading separator.
                displayString = HIERARCHY_SEPERATOR_TEXT + GetDisplayString(c.DisplayStrings) + displayString;

                if (c.ParentUIDs != null && c.ParentUIDs.Count >= 1 && provider != null) c = provider.GetLocalContentObject(c.ParentUIDs.First().Guid);
                else c = null;
            }

            return displayString;
        }

        public static string GetDisplayString(string[] displayStrings)
        {
            string result = null;
            if (displayStrings != null)
            {
                result = string.Join(DISPLAY_STRING_SEPERATOR_TEXT, displayStrings);
            }
            // Null, empty or whitespace-only text falls back to "?".
            if (!string.IsNullOrWhiteSpace(result))
                return result;
            return EMPTY_CONTENT_TEXT;
        }
    }
}
