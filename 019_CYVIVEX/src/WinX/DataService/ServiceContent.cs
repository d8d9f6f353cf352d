using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataService
{
    /// <summary>
    /// Service Content
    /// </summary>
    public class ServiceContent : IServiceContent
    {
        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        public virtual IContent Content { get; set; }

        /// <summary>
        /// List of known child ids
        /// </summary>
        /// <value>The child uids.</value>
        public virtual IList<IServiceGuid> ChildUIDs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value><c>true</c> if this instance is deleted; otherwise, <c>false</c>.</value>
        public virtual bool IsDeleted { get; set; }
    }
}
