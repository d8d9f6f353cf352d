/*
 * Declares the icon presentation classification, with one meta property registered in the
 * constructor.
 */
using System;
using System.Collections.Generic;
namespace CYVIVEX.Kernel.Classification
{
    public class IconClassification : SystemClassification
    {
        public static Guid GUID = new Guid("4EF3494D-A166-44C7-97F0-7A11EBC7E643");

        /// <summary>
        /// The stored name is "CUSTOMICON", not ObjectWithIconClassification's "ICONID". The two
        /// classes use separate UIDs for their icon properties.
        /// </summary>
        public static string ICON_PROPERTY_NAME = "CUSTOMICON";
        public static readonly Guid ICON_PROPERTY_UID = Guid.Parse("9e230bb9-f05a-457f-b8c1-22e918237d1f");

        public IconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ICON";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Icon classification object";
            
            DefineMetaProperties(new List<Guid> { ICON_PROPERTY_UID });
        }
    }
}
