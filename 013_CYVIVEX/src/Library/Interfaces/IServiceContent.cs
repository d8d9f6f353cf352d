using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Interface for content objects like IContent, which additionally possess a status flag,
    /// which allows for registering the deletion of a content item with this object until it is later committed
    /// </summary>
    public interface IServiceContent
    {
        /// <summary>
        /// The IContent that this node delivers
        /// </summary>
        IContent Content { get; set; }

        /// <summary>
        /// True if the content item should be considered deleted by the application
        /// (i.e. should have been deleted on the server since the last update)
        /// </summary>
        bool IsDeleted { get; set; }
    }
}
