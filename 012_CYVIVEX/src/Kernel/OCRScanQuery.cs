/*
 * Makes a text-based scan query that finds objects by optically read text. Through overrides it
 * supplies a fixed criterion id, the OCR text property name taken from the OCR classification, the
 * text marker type and that classification. Instances are created from the environment's system
 * meta class. DeliverNewWorkingInstance produces a fresh one that carries over the filter class,
 * the scannable meta classes and the multi-marker flag.
 */
using System;

using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel
{
	/// <summary>
	///The OCRScanQuery is used to query environment objects with their optical readable text.
	/// </summary>
	public class OCRScanQuery : TextBasedScanQuery
	{
		protected override System.Guid GetSearchTextCriterionID()
		{
			return new System.Guid("346E2CE6-4A0F-4D0C-BBA8-880071C3C85B");
		}

		protected override string GetSearchTextPropertyName()
		{
			 // Unlike the RFID query, this name is a constant, so it never depends on what the
			 // environment has registered.
			 return ObjectWithOCRTextClassification.OCRTEXT_PROPERTY_NAME;
		}

		protected override ScanMarkerType GetScanMarkerType()
		{
			return ScanMarkerType.Text;
		}

		#region creation methods

		// -------------------------------------------------------------------------
		public OCRScanQuery()
		{
		}

		// -------------------------------------------------------------------------
		public static OCRScanQuery CreateTemporaryInstance(CYVIVEXEnvironment environment, MetaClass filterClass)
		{
			// retrieve metaclass
			MetaClass metaClass = SystemMetaClass(environment);

			// create instance
			if(metaClass != null)
			{
				// cast
				OCRScanQuery ocrScanQuery = metaClass.CreateTemporaryInstance() as OCRScanQuery;
				// Null when the meta class builds some other type, and the filter class is only
				// set on a real OCRScanQuery.
				if(ocrScanQuery != null)
				{
					// set filterclass
					ocrScanQuery.FilterClass = filterClass;

					return ocrScanQuery;
				}
				else return null;
			}
			else return null;
		}

		// -------------------------------------------------------------------------
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if(environment != null)
				return environment.GetSystemMetaClass(SystemObjects.OCRSCANQUERY);
			else
				return null;
		}
		#endregion

		#region query

		protected override Query DeliverNewWorkingInstance()
		{
			OCRScanQuery query = OCRScanQuery.CreateTemporaryInstance(this.Environment, this.FilterClass);
			query.SetScannableMetaClasses(this.ScannableMetaClasses());
			query.SupportMultipleMarkers = SupportMultipleMarkers;

			return query;
		}

		protected override SystemClassification GetClassificationInstance()
		{
			return new ObjectWithOCRTextClassification(this.Environment);
		}
		#endregion
	}
}
