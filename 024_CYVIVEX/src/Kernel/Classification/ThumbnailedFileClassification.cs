/*
 * A file-document classification that declares the thumbnail property of the thumbnailed-document
 * classification and hands reading it off to that classification. It holds no thumbnail-reading
 * logic of its own.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    class ThumbnailedFileClassification : FileDocumentClassification, IThumbnailedFileClassification
    {
        public static Guid GUID = new Guid("99864FC5-AF0A-450D-B7E2-A3357BFCD54A");



        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                List<string> list = new List<string>();
                // Uses the name constant from ThumbnailedDocumentClassification so both
                // classifications refer to the same property; it is placed ahead of the inherited
                // names.
                list.Add(ThumbnailedDocumentClassification.THUMBNAIL_PROPERTY_NAME);
                list.AddRange(base.PropertyNames);
                return list;
            }

        }

        public bool TryGetThumbnail(IContent content, out PngIconData thumbnail)
        {
            // Fetched from Kernel.ClassificationManager on every call; when that returns null, the
            // method returns false with thumbnail null.
            IThumbnailedDocumentClassification classification = Kernel.ClassificationManager.GetThumbnailedDocumentClassification();
            thumbnail = null;
            return classification != null && classification.TryGetThumbnail(content, out thumbnail);
        }
    }
}
