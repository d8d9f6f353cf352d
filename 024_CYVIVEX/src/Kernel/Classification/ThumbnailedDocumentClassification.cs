/*
 * Attaches a thumbnail to document content. PropertyNames adds THUMBNAIL to the names
 * DocumentClassification reports, and TryGetThumbnail reads that property as PngIconData. The
 * class derives straight from DocumentClassification, so it lacks the FILETYPE name that file
 * documents add.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    internal class ThumbnailedDocumentClassification : DocumentClassification, IThumbnailedDocumentClassification
    {
        public static Guid GUID = new Guid("000018DC-EE01-4587-BE8B-FAE430F51FC1");
        public static string THUMBNAIL_PROPERTY_NAME = "THUMBNAIL";

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            get
            {
                System.Collections.Generic.List<string> returnValue = new System.Collections.Generic.List<string>();
                returnValue.Add(THUMBNAIL_PROPERTY_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        /// <summary>
        /// Retrieves the thumbnail of the given object 
        /// </summary>
        /// <param name="content">The item where to look for.</param>
        /// <param name="thumbnail">The thumbnail.</param>
        /// <returns>Default is true, if method succeeds.</returns>
        public bool TryGetThumbnail(IContent content, out PngIconData thumbnail)
        {
            thumbnail = null;
            Property<PngIconData> prop;
            if (TryGetProperty(content, THUMBNAIL_PROPERTY_NAME, out prop))
            {
                // A found property with a null value gives a true result and a null thumbnail, so
                // callers should check both the result and the thumbnail.
                thumbnail = prop.Value;
                return true;
            }
            return false;
        }
    }
}
