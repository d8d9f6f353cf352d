/*
 * Extends map layers with a MAPICON property holding PngIconData. TryGetImage reads that property,
 * and the preload list adds MAPICON to the names the base map layer supplies. Its own GUID keeps
 * its identity separate from the plain map layer classification.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Kernel.Classification;

using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service;


namespace CYVIVEX.Kernel.Classification
{
    public class MapLayerWithImageClassification : MapLayerClassification,IMapLayerWithImageClassification
    {
        /// <summary>
        /// Property name read by TryGetImage and added to the preload list.
        /// </summary>
        public static string MAP_ICON_PROPERTY_NAME = "MAPICON";

        public readonly static Guid GUID = new Guid("0079F476-831D-493F-B4E5-4F6E15000095");

        public MapLayerWithImageClassification(string sessionId)
            : base(sessionId)
        {
        }

        #region IMapLayerWithImageClassification Members

        /// <summary>
        /// Returns true whenever the MAPICON property exists, even if its image is null. thumbnail
        /// is null when false is returned.
        /// </summary>
        public bool TryGetImage(IWinXContent content, out PngIconData thumbnail)
        {
            thumbnail = null;
            IProperty<PngIconData> imageProperty;
            if (BaseClassification.TryGetProperty<PngIconData>(content, MAP_ICON_PROPERTY_NAME, out imageProperty))
            {
                thumbnail = imageProperty.Value;
                return true;
            }

            return false;
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        #endregion

        #region PropertiesToPreload
        /// <summary>
        /// A new list is built on each access: MAPICON first, then whatever the base class
        /// preloads.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                List<string> propertyNames = new List<string>();
                propertyNames.Add(MAP_ICON_PROPERTY_NAME);
                propertyNames.AddRange(base.PropertiesToPreload);
                return propertyNames;
            }
        }
        #endregion
    }
}
