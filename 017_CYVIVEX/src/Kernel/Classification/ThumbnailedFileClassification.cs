/*
 * File document classification with its own GUID. It does not read thumbnails itself: it hands
 * them off to the thumbnailed document classification of the same session, looked up on the
 * classification manager.
 */
using System;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Service;
using CYVIVEX.Kernel;


namespace CYVIVEX.Kernel.Classification
{
    internal class ThumbnailedFileClassification : FileDocumentClassification, IThumbnailedFileClassification
    {
        public readonly static Guid GUID = new Guid("99864FC5-AF0A-450D-B7E2-A3357BFCD54A");

        public ThumbnailedFileClassification(string sessionId)
            : base(sessionId)
        { }

        #region Methoden

        #region IThumbnailedFileClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
        #endregion

        public bool TryGetThumbnail(IContent content, out PngIconData thumbnail)
        {
            // The manager is fetched with this instance's SessionId on every call.
            var mgr = Kernel.GetClassificationManager(this.SessionId);
            var thumbnailClass = mgr.GetThumbnailedDocumentClassification();

            thumbnail = null;

            // Returns false with a null thumbnail when the manager has no thumbnailed document
            // classification. Otherwise the result is whatever that classification reports.
            return thumbnailClass!=null && thumbnailClass.TryGetThumbnail(content, out thumbnail);
        }

        #endregion
    }
}
