namespace CYVIVEX.Extensions.MetaExtensions
{
    using System;
    using System.Linq;

    using CYVIVEX.Abstract.Content;
    using CYVIVEX.Library.Interfaces;

    /// <summary>
    /// Access to a content's properties by their meta property.
    /// </summary>
    public static class MetaExtensions
    {
        /// <summary>
        /// The content's property of the meta property metaPropertyUID; false when it has none.
        /// </summary>
        public static bool TryGetPropertyValue(this IWinXContent content, Guid metaPropertyUID, out IProperty property)
        {
            property = content?.Properties?.FirstOrDefault(p => p?.MetaProperty != null && p.MetaProperty.UID == metaPropertyUID);
            return property != null;
        }
    }
}
