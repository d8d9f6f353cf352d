/*
 * Declares the geography classification, which the line, multi-line and polygon classifications
 * name as their parent. It defines five meta properties as name and UID pairs: line colour, line
 * width, line type, points and Z level.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class GeographyClassification : SystemClassification
    {
        public static Guid GUID = new Guid("BF5B109F-0799-42EE-A233-15D428F37406");

        public static string LINE_COLOR_PROPERTY_NAME = "LINECOLOR";
        public static readonly Guid LINE_COLOR_PROPERTY_UID = Guid.Parse("daa05a2d-63cc-4208-ac2a-e76ef5953535");

        public static string LINE_WIDTH_PROPERTY_NAME = "LINEWIDTH";
        public static readonly Guid LINE_WIDTH_PROPERTY_UID = Guid.Parse("8f7295da-3463-4d0f-89c7-e4e6a2602a20");

        public static string LINE_TYPE_PROPERTY_NAME = "LINETYPE";
        public static readonly Guid LINE_TYPE_PROPERTY_UID = Guid.Parse("27246975-6028-43b7-86fc-0dc28eba81d8");

        public static string POINTS_PROPERTY_NAME = "POINTS";
        public static readonly Guid POINTS_PROPERTY_UID = Guid.Parse("baedd791-9a07-4ec4-95b3-25eb482f23d5");

        /// <summary>
        /// MapOverlayClassification and MapShapeClassification also register this UID, and their
        /// Z_LEVEL_NAME strings equal this name. Changing either the name or the UID here therefore
        /// affects all three classes.
        /// </summary>
        public static string Z_LEVEL_PROPERTY_NAME = "Z_LEVEL";
        public static readonly Guid Z_LEVEL_PROPERTY_UID = Guid.Parse("6d03dfa4-d42a-4f57-9ecb-04b629f7aa4e");

        public GeographyClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_GEOGRAPHY";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Geography classification object";

            // The UIDs are passed in declaration order. This class does not override Inheritance.
            DefineMetaProperties(new List<Guid> { LINE_COLOR_PROPERTY_UID, LINE_WIDTH_PROPERTY_UID, LINE_TYPE_PROPERTY_UID, POINTS_PROPERTY_UID, Z_LEVEL_PROPERTY_UID });
        }
    }
}
