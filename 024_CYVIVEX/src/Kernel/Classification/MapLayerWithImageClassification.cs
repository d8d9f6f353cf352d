/*
 * Extends the map-layer classification with one PNG icon property, MAPICON. PropertyNames puts
 * that name ahead of the inherited names, and TryGetImage reads the icon through the inherited
 * TryGetProperty lookup.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;


namespace CYVIVEX.Kernel.Classification
{
    public class MapLayerWithImageClassification : MapLayerClassification, IMapLayerWithImageClassification
    {
        public static string MAP_ICON_PROPERTY_NAME = "MAPICON";
        public static Guid GUID = new Guid("0079F476-831D-493F-B4E5-4F6E15000095");

        /// <summary>
        /// Returns true whenever the MAPICON property is found, even if its value is null; on a
        /// miss thumbnail stays null and the result is false.
        /// </summary>
        public bool TryGetImage(IContent content, out PngIconData thumbnail)
        {
            thumbnail = null;
            Property<PngIconData> pngIcon;

            if (TryGetProperty(content, MAP_ICON_PROPERTY_NAME, out pngIcon))
            {
                thumbnail = pngIcon.Value;
                return true;
            }
            return false;
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // A fresh list is built on every get: MAPICON comes first, then base.PropertyNames
                // in their original order.
                List<string> list = new List<string>();
                list.Add(MAP_ICON_PROPERTY_NAME);
                list.AddRange(base.PropertyNames);
                return list;
            }
        }
    }
}
