using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Interface for objects that can deliver additional information from a call to GetContentLevels
    /// in addition to the standard IContent items that arise from that call. 
    /// </summary>
    public interface IServiceContentLevelDelta
    {
        /// <summary>
        /// List of content items, each saved within a IServiceContent object, making it possible
        /// to communicate if a content node has been deleted or changed since the last GetContentLevels,
        /// GetInfrastructure or GetRootObjects call
        /// </summary>
        IList<IServiceContent> Contents { get; set; }
        
        /// <summary>
        /// List of new and/or deleted relations that have arisen in this content level update.
        /// A renewed creation of relations that have already been given once is also considered
        /// a delta that should be recorded.
        /// </summary>
        IList<IServiceRelation> Relations { get; set; }
    }
}
