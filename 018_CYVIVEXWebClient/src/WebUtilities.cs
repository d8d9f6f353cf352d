namespace CYVIVEX.WebClient
{
    using System.Linq;

    using CYVIVEX.Abstract.Content;
    using CYVIVEX.Library.Interfaces;
    using CYVIVEX.Service;

    /// <summary>
    /// Helpers of the web pages.
    /// </summary>
    public static class WebUtilities
    {
        public const string ICON_PROPERTY_NAME = "ICON";

        /// <summary>
        /// The content's own image: the PNG in its ICON property. False when it has none, so the icon of its meta
        /// definition is shown instead.
        /// </summary>
        public static bool TryLoadCustomImage(IWinXContent content, out byte[] image)
        {
            var property = content?.Properties?.FirstOrDefault(p => p != null && p.ID == ICON_PROPERTY_NAME) as IProperty<PngIconData>;
            image = property?.Value?.Value;
            return image != null && image.Length > 0;
        }
    }
}
