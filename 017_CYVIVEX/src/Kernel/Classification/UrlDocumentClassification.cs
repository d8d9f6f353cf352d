/*
 * Document classification that exposes a URL string property of content. The classification is
 * identified by a fixed GUID.
 */
using System;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;
using CYVIVEX.Kernel.Classification;


namespace CYVIVEX.Kernel.Classification
{
    public class UrlDocumentClassification : DocumentClassification, IUrlDocumentClassification
    {
        public readonly static Guid GUID = new Guid("D9890FE0-5C34-11E3-949A-0800200C9A66");

        /// <summary>
        /// Name of the property TryGetUrl reads.
        /// </summary>
        public static string URL_PROPERTY_NAME = "URL";

        public UrlDocumentClassification(string sessionId)
            : base(sessionId)
        { }

        #region BaseClassification Members
        public override Guid ClassificationUID
        {
            get { return UrlDocumentClassification.GUID; }
        }
        #endregion

        #region IUrlDocumentClassification Members
        /// <summary>
        /// Returns true whenever the URL property exists, even if its value is null. url is null
        /// when false is returned.
        /// </summary>
        public Boolean TryGetUrl(IContent content, out String url)
        {
            url = null;
            IProperty<String> property;
            if (BaseClassification.TryGetProperty<String>(content, UrlDocumentClassification.URL_PROPERTY_NAME, out property))
            {
                url = property.Value;
                return true;
            }

            return false;
        }
        #endregion
    }
}
