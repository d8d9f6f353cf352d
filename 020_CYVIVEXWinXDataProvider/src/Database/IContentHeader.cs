using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// An object as the local content database hands it out: the content with the flags of its meta property set.
    /// </summary>
    public interface IContentHeader : IWinXContent
    {
        MetaPropertySet MetaPropertySet { get; }
    }

    /// <summary>
    /// What an object's meta properties mark it as.
    /// </summary>
    public class MetaPropertySet
    {
        /// <summary>
        /// A document that is kept for offline use.
        /// </summary>
        public bool OfflineDocument { get; set; }
    }
}
