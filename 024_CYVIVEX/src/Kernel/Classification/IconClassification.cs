/*
 * Reads a custom icon stored on content as PNG icon data under the CUSTOMICON property and hands
 * back its raw bytes.
 */
using System;

using CYVIVEX.Abstract.Content;

using Lib=CYVIVEX.WinX.Library.Interfaces;

using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public class IconClassification : CollectableClassification, IIconClassification
    {
        public static Guid GUID = new Guid("4EF3494D-A166-44C7-97F0-7A11EBC7E643");

        public static string ICON_PROPERTY_NAME = "CUSTOMICON";

        public override Guid ClassificationUID
        {
            get { return IconClassification.GUID; }
        }

        /// <summary>
        /// On a failed lookup, icon stays null and false is returned. Otherwise icon is the byte
        /// array held by the stored PngIconData.
        /// </summary>
        public virtual bool TryGetIcon(IContent content, out byte[] icon)
        {
            icon = null;

            PngIconData result = null;
            if (TryGetValue(content, ICON_PROPERTY_NAME, out result))
            {
                icon = result.Value;
                return true;
            }

            return false;
        }
    }
}
