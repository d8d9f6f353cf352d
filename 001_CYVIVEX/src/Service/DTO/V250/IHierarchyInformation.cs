namespace CYVIVEX.Service.DTO.V250
{
    /// <summary>
    /// Counts of child nodes below one hierarchy node, with documents counted separately.
    /// </summary>
    public interface IHierarchyInformation
    {
        /// <summary>
        /// total children of the currentnode
        /// </summary>
        int TotalChildren { get; set; }

        /// <summary>
        /// Number of documents
        /// </summary>
        int DocumentChildren { get; set; }
    }
}
