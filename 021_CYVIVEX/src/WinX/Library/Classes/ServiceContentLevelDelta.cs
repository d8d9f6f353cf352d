/*
 * Container for service contents and relations.
 */
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class ServiceContentLevelDelta : IServiceContentLevelDelta
    {
        /// <summary>
        /// Both lists start empty so callers can add at once, but the public setters can later
        /// replace them, null included.
        /// </summary>
        public ServiceContentLevelDelta()
        {
            Contents = new List<IServiceContent>();
            Relations = new List<IServiceRelation>();
        }

        public IList<IServiceContent> Contents { get; set; }

        public IList<IServiceRelation> Relations { get; set; }
    }
}
