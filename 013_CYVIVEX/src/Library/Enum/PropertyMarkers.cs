/*
 * Translates property marker values to and from resource file names and to symbol strings. A
 * static table filled once in the static constructor backs both name lookups, while symbols come
 * from a separate switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Library.Enum
{
    public static class PropertyMarkers
    {
        private static readonly Dictionary<string, PropertyMarkerEnum> m_markers = null;

        static PropertyMarkers()
        {
            m_markers = new Dictionary<string, PropertyMarkerEnum>();

            m_markers.Add("editable_property_32px", PropertyMarkerEnum.EditableProperty);
            m_markers.Add("read_only_32px", PropertyMarkerEnum.ReadOnly);
            m_markers.Add("editable_list_32px", PropertyMarkerEnum.EditableList);
        }

        /// <summary>
        /// Gets the marker enum for the filename.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        public static PropertyMarkerEnum GetEnumName(string filename)
        {
            // Unknown names map to Undefined, but a null filename makes the dictionary lookup
            // throw.
            if (m_markers.ContainsKey(filename))
                return m_markers[filename];
            else
                return PropertyMarkerEnum.Undefined;
        }

        /// <summary>
        /// Gets the resource filename.
        /// </summary>
        /// <param name="markerEnum">The marker.</param>
        /// <returns></returns>
        public static string GetFileName(PropertyMarkerEnum markerEnum)
        {
            // Reverse lookup scans the values one by one; each marker appears once in the table,
            // so the first match is the only one, and unmapped markers such as Undefined give an
            // empty string.
            if (m_markers.ContainsValue(markerEnum))
                return m_markers.First(x => x.Value == markerEnum).Key;
             
            return "";
        }

        public static string GetSymbol(PropertyMarkerEnum markerEnum)
        {
            switch(markerEnum)
            {
                case PropertyMarkerEnum.EditableProperty:
                    return "\uE104";

                case PropertyMarkerEnum.ReadOnly:
                    return "\uE20C";
                        
                case PropertyMarkerEnum.EditableList:
                    return "\uE14C";
            }
            // Undefined and any other unlisted marker yield null, unlike GetFileName, which yields
            // an empty string.
            return null;
        }
    }
}
