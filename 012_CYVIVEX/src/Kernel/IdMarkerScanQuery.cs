/*
 * Makes a text-based scan query that finds objects by RFID tag. Through overrides it supplies a
 * fixed criterion id, the property name that holds the tag text, the RFID marker type and the
 * classification to use. Instances come from the environment's system meta class.
 * DeliverNewWorkingInstance builds a fresh one that carries over the filter class, the scannable
 * meta classes and the multi-marker flag.
 */
using System;

using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel
{
	/// <summary>
	///The IdMarkerScanQuery is used to query environment objects with their RFID tags.
	/// </summary>
	public class IdMarkerScanQuery : TextBasedScanQuery
	{
		protected override System.Guid GetSearchTextCriterionID()
		{
			return new System.Guid("22222DAD-51E7-4FDB-8E6A-094DA828EB52");
		}

		protected override string GetSearchTextPropertyName()
		{
			// The name is looked up from the environment on each call rather than cached. When no
			// RFID tag system string is registered, the method yields null.
			string markerSysString;
			if (Environment.TryGetSystemString(SystemStrings.RFIDTAG, out markerSysString))
			{
				return markerSysString;
			}
			else return null;
		}

		protected override ScanMarkerType GetScanMarkerType()
		{
			return ScanMarkerType.RFID;
		}

		#region creation methods

		// -------------------------------------------------------------------------
		public IdMarkerScanQuery()
		{
		}

		// -------------------------------------------------------------------------
		public static IdMarkerScanQuery CreateTemporaryInstance(CYVIVEXEnvironment environment, MetaClass filterClass)
		{
			// retrieve metaclass
			MetaClass metaClass = SystemMetaClass(environment);

			// create instance
			if(metaClass != null)
			{
				// cast
				IdMarkerScanQuery idMarkerScanQuery = metaClass.CreateTemporaryInstance() as IdMarkerScanQuery;
				// Null here means the meta class produced an object that is not an
				// IdMarkerScanQuery. The caller then gets null, the same as when the meta class is
				// missing.
				if(idMarkerScanQuery != null)
				{
					// set filterclass
					idMarkerScanQuery.FilterClass = filterClass;

					return idMarkerScanQuery;
				}
				else return null;
			}
			else return null;
		}

		// -------------------------------------------------------------------------
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if(environment != null)
				return environment.GetSystemMetaClass(SystemObjects.IDMARKERSCANQUERY);
			else
				return null;
		}
		#endregion

		protected override Query DeliverNewWorkingInstance()
		{
			IdMarkerScanQuery query = IdMarkerScanQuery.CreateTemporaryInstance(Environment, this.FilterClass);
			query.SetScannableMetaClasses(this.ScannableMetaClasses());
			query.SupportMultipleMarkers = SupportMultipleMarkers;

			return query;
		}

		protected override SystemClassification GetClassificationInstance()
		{
			return new ObjectWithRFIDTagClassification(Environment);
		}
	}
}
