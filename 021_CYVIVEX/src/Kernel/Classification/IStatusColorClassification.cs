using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification to show the color of the status of hightest prio rule item 
    /// of the parent content in rule section of the child object
    /// </summary>
    public interface IStatusColorClassification : IClassification
    {
        /// <summary>
        /// Returns false when the content has no status color; the color is nullable.
        /// </summary>
        bool TryGetStatusColor(IContent content, out int? statusColor);
    }
}
