using System;
namespace CYVIVEX.Library
{
    /// <summary>
    /// This class stores all relevant information for loadig, saving and deleting a document 
    /// from a <see cref="CYVIVEX.Library.DocumentStorage"/>
    /// </summary>
    public class DocumentInfo
    {
        /// <summary>
        /// The document id of the document
        /// </summary>
        public Guid DocumentID { get; set; }
        /// <summary>
        /// The file ending of the format
        /// </summary>
        public string FileEnding { get; set; }
        /// <summary>
        /// The paramater determins if a document is offline available.
        /// </summary>
        public bool IsOfflineAvailable { get; set; }
    }
}
