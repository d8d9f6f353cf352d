using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library
{
    /// <summary>
    /// This class is loaded internally as a result from the <see cref="CYVIVEX.Library.Interfaces.IDataProvider.StartRedlining"/> method
    /// and is used to return different values through out the start redlining process.
    /// </summary>
    public class DataProviderStartRedliningResult
    {
        /// <summary>
        /// A result during the execution of the method.
        /// </summary>
        public byte[] Result { get; set; }
        /// <summary>
        /// The newly created redlining document as an object
        /// </summary>
        public IWinXContent RedliningDocumentObject { get; set; }
        /// <summary>
        /// The document which is used as parent for this redlining.
        /// </summary>
        public Guid ParentDocumentObjectID { get; set; }
    }
}
