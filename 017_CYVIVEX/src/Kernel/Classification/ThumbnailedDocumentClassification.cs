/*
 * Extends the plain document classification with a thumbnail image, read as PngIconData from the
 * THUMBNAIL property.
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
		public override Guid ClassificationUID { get { return GUID; } }

		public ThumbnailedDocumentClassification(string sessionId) : base(sessionId)
		{
		}

		public bool TryGetThumbnail(IContent content, out PngIconData thumbnail)
		{
			thumbnail = null;

			IProperty<PngIconData> thumbnailProperty;
			if (TryGetProperty<PngIconData>(content, THUMBNAIL_PROPERTY_NAME, out thumbnailProperty))
			{
				// A found property with no image still returns true and leaves thumbnail null, so
				// callers should check both.
				thumbnail = thumbnailProperty.Value;

				return true;
			}
			return false;
		}
	}
}
