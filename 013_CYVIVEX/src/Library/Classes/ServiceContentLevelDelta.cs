/*
 * Collects service contents and service relations in two lists. The constructor starts both lists
 * empty, so callers can enumerate or add to them at once, unless a caller replaces a list with
 * null through a setter.
 */
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
    public class ServiceContentLevelDelta : IServiceContentLevelDelta
    {

        public ServiceContentLevelDelta()
        {
            this.Contents = new List<IServiceContent>();
            this.Relations = new List<IServiceRelation>();
        }

        public IList<IServiceContent> Contents
        {
            get;
            set;
        }

        public IList<IServiceRelation> Relations
        {
            get;
            set;
        }

    }
}
