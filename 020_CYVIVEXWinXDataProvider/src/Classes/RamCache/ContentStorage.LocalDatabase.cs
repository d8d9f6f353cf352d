using System.Collections.Generic;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider.Classes.RamCache
{
    /// <summary>
    /// The content storage's take-over of objects read from the local content database, as the data provider's background
    /// load calls it.
    /// </summary>
    public partial class ContentStorage
    {
        /// <summary>
        /// Adds the new objects and those read from the local database (either list may be null), like
        /// AddNewContentObjects.
        /// </summary>
        public void AddNewContentObjects(IList<IWinXContent> newContents, IList<IContentHeader> readContents)
        {
            var contents = new List<IWinXContent>();
            if (newContents != null)
                contents.AddRange(newContents);
            if (readContents != null)
                contents.AddRange(readContents);
            AddNewContentObjects(contents);
        }
    }
}
