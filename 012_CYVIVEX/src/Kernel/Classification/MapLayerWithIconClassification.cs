/*
 * Declares a map layer classification that adds one map icon meta property. It names
 * MapLayerClassification as its fixed parent, which is resolved through the data factory on each
 * read.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class MapLayerWithIconClassification : SystemClassification
    {
        public static Guid GUID = new Guid("0079F476-831D-493F-B4E5-4F6E15000095");

        /// <summary>
        /// This name is separate from the icon property names of IconClassification and
        /// ObjectWithIconClassification.
        /// </summary>
        public static string MAP_ICON_PROPERTY_NAME = "MAPICON";
        public static readonly Guid MAP_ICON_PROPERTY_UID = Guid.Parse("418ee883-54dc-4da2-b9d5-b56fd5db8752");

        public MapLayerWithIconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_MAPLAYERWITHICON";
            CodedNamespace = "System.Classification.Map";
            CodedDescription = "MapLayer with a image representation in the maps legend";
            // Copies the coded description into Description, so this line must stay after the
            // CodedDescription assignment above.
            Description = CodedDescription;

            DefineMetaProperties(new List<Guid> { MAP_ICON_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(MapLayerClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
