using System;
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WebClient.Models
{
    /// <summary>
    /// The images of the contents a page shows, each stored once under its key (the content's UID for its own icon or
    /// thumbnail, the meta definition's UID for the icon its instances share), with the key of each content beside it.
    /// </summary>
    public abstract class ContentImageCache
    {
        private readonly Dictionary<Guid, byte[]> m_images = new Dictionary<Guid, byte[]>();
        private readonly Dictionary<Guid, Guid> m_imageKeys = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Stores imageData under imageKey (an image already stored there stays unless replaceExisting) and, given
        /// contentUID, notes imageKey as that content's image.
        /// </summary>
        public void CacheContentImageData(Guid imageKey, byte[] imageData, Guid? contentUID = null, bool replaceExisting = false)
        {
            if (imageData != null && (replaceExisting || !m_images.ContainsKey(imageKey)))
            {
                m_images[imageKey] = imageData;
            }

            if (contentUID.HasValue)
            {
                m_imageKeys[contentUID.Value] = imageKey;
            }
        }

        /// <summary>
        /// The image for content: the one noted for it, else the one under its UID, else its meta definition's.
        /// </summary>
        public byte[] GetContentImageData(IWinXContent content)
        {
            if (content == null)
            {
                return null;
            }

            Guid key;
            byte[] data;
            if (m_imageKeys.TryGetValue(content.UID, out key) && m_images.TryGetValue(key, out data))
            {
                return data;
            }

            if (m_images.TryGetValue(content.UID, out data))
            {
                return data;
            }

            return m_images.TryGetValue(content.MetaUID, out data) ? data : null;
        }
    }
}
