/*
 * Searches environment objects by an optical marker id, a barcode or a QR code, holding each
 * wanted value in its own property. The search criterion overrides recognise these three by
 * environment system strings or by fixed criterion GUIDs and store the value, while other criteria
 * go to the base scan query. At evaluation, the stored values become equality criteria on a
 * base-class query for each scannable meta class, and the hits are merged. When multiple markers
 * are supported, the multi-scan results built from the barcode and QR code are added as well.
 */
using System;

using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel
{
	/// <summary>
	///The OpticalMarkerScanQuery is used to query environment objects with their barcodes, qrcodes or marker ids.
	/// </summary>
	public class OpticalMarkerScanQuery : ScanQuery
	{
		#region members

		// classdef metaclassuid
		protected static System.Guid METACLASS_UID = new System.Guid("CA87033E-28F3-45B9-8320-4C18BB8F767B");

		/// <summary>
		/// Fixed criterion ids returned to callers for the barcode, QR code and marker id searches.
		/// The overrides below compare incoming ids against them to route each value to the
		/// matching property.
		/// </summary>
		protected static System.Guid m_guid_barcode = new System.Guid("899E94FD-9657-4E7F-BF87-6DC31FCC348B");
		protected static System.Guid m_guid_qrcode = new System.Guid("D358AF25-8683-4E1A-AA6D-3824DF86E043");
		protected static System.Guid m_guid_markerid = new System.Guid("97E89963-E3A2-4C85-A24E-4644451388CE");
		#endregion

		#region creation methods

		// -------------------------------------------------------------------------
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			// Resolves the meta class through the data factory by METACLASS_UID. A null
			// environment or a missing factory yields null instead of an exception.
			if(environment?.CYVIVEXDataFactory() == null)
				return null;

			return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
		}
		// -------------------------------------------------------------------------
		public static OpticalMarkerScanQuery CreateTemporaryInstance(CYVIVEXEnvironment environment, MetaClass filterClass)
		{
			// retrieve metaclass
			MetaClass metaClass = SystemMetaClass(environment);

			// create instance
			if(metaClass != null)
			{
				// cast
				OpticalMarkerScanQuery opticalMarkerScanQuery = metaClass.CreateTemporaryInstance() as OpticalMarkerScanQuery;
				if(opticalMarkerScanQuery != null)
				{
					// set filterclass
					opticalMarkerScanQuery.FilterClass = filterClass;

					return opticalMarkerScanQuery;
				}
				else return null;
			}
			else return null;
		}
		#endregion

		#region convenient properties

		/// <summary>
		/// Null means no marker id search. The getter reports Int32.MinValue in that case, so code
		/// that must tell unset from set reads this field directly, as EvaluateRowCollection does.
		/// </summary>
		private int? m_markerId = null;
		/// <summary>
		/// Marker is used for searching for a specific marker ID for scan query objects.
		/// <remarks>This value should always be unique.</remarks>
		/// </summary>
		public virtual int MarkerId
		{
			get
			{
				return m_markerId.HasValue ? m_markerId.Value : System.Int32.MinValue;
			}
			set
			{
				m_markerId = value;
			}
		}

		/// <summary>
		/// Barcode is used for searching for a specific barcode.
		/// </summary>
		public virtual string Barcode { get; set; }			

		/// <summary>
		/// Qrcode is used for searching for a specific qrcode
		/// </summary>
		public virtual string Qrcode { get; set; }			
		#endregion

		public OpticalMarkerScanQuery() : base()
		{
			// members
			m_markerId = null;
			this.Barcode = null;
			this.Qrcode = null;
		}

		#region scan query impl

		// -------------------------------------------------------------------------
		public override bool SetSearchCriterion<T>(string propertyName, T value, out Guid criterionId)
		{
			// Each branch needs the system string to exist, the name to match it exactly and T to
			// be exactly int or string. For example, a long marker id fails the type test and
			// falls through to the base class. Marker id is tested first, then barcode, then QR
			// code.
			criterionId = Guid.Empty;

			string systemString;
			// set marker id search
			if (this.Environment.TryGetSystemString(SystemStrings.MARKERID, out systemString) && propertyName.Equals(systemString) && typeof(T).Equals(typeof(int)))
			{
				// The double cast through object is needed because T is unconstrained, and the
				// typeof check above guarantees it succeeds.
				this.MarkerId = (int)(object)value;
				criterionId = m_guid_markerid;
				return true;
			}
			// set barcode search
			else if (this.Environment.TryGetSystemString(SystemStrings.BARCODE, out systemString) && propertyName.Equals(systemString) && typeof(T).Equals(typeof(string)))
			{
				this.Barcode = (string)(object)value;
				criterionId = m_guid_barcode;
				return true;
			}
			// set qrcode search
			else if (this.Environment.TryGetSystemString(SystemStrings.QRCODE, out systemString) && propertyName.Equals(systemString) && typeof(T).Equals(typeof(string)))
			{
				this.Qrcode = (string)(object)value;
				criterionId = m_guid_qrcode;
				return true;
			}

			return base.SetSearchCriterion(propertyName, value, out criterionId);
		}

		// -------------------------------------------------------------------------
		public override System.Guid AddSearchCriterion<T>(string propertyName, int index, T value, QuerySearchItemOperator searchOperator, bool logicalAnd)
		{
			// Only Equals is intercepted, and any other operator is handled by the base query even
			// for these three names. For intercepted criteria the index and logicalAnd arguments
			// are ignored, and a later call overwrites the stored value.
			if (searchOperator.Equals(QuerySearchItemOperator.Equals))
			{
				string systemString;
				// set marker id search
				if (this.Environment.TryGetSystemString(SystemStrings.MARKERID, out systemString) && propertyName.Equals(systemString) && typeof(T).Equals(typeof(int)))
				{
					this.MarkerId = (int)(object)value;
					return m_guid_markerid;
				}
				// set barcode search
				else if (this.Environment.TryGetSystemString(SystemStrings.BARCODE, out systemString) && propertyName.Equals(systemString) && typeof(T).Equals(typeof(string)))
				{
					this.Barcode = (string)(object)value;
					return m_guid_barcode;
				}
				// set qrcode search
				else if (this.Environment.TryGetSystemString(SystemStrings.QRCODE, out systemString) && propertyName.Equals(systemString) && typeof(T).Equals(typeof(string)))
				{
					this.Qrcode = (string)(object)value;
					return m_guid_qrcode;
				}
			}
			return base.AddSearchCriterion<T>(propertyName, index, value, searchOperator, logicalAnd);
		}

		// -------------------------------------------------------------------------
		public override System.Guid AddSearchCriterionForID(System.Guid value, QuerySearchItemOperator searchOperator, bool logicalAnd)
		{
			// add barcode search
			if (value.Equals(m_guid_barcode))
			{
				// Registering by id only validates and returns the id, and no value is stored
				// until SetSearchCriterion is called with it. Any operator other than Equals, or
				// logicalAnd false, is refused with NotSupportedException.
				if (logicalAnd && searchOperator.Equals(QuerySearchItemOperator.Equals))
					return m_guid_barcode;
				else
					throw new NotSupportedException("Barcode search criterion only supports equal search operator together with logical and.");
			}
			else if (value.Equals(m_guid_qrcode))
			{
				if (logicalAnd && searchOperator.Equals(QuerySearchItemOperator.Equals))
					return m_guid_qrcode;
				else
					throw new NotSupportedException("Qrcode search criterion only supports equal search operator together with logical and.");
			}
			else if (value.Equals(m_guid_markerid))
			{
				if (logicalAnd && searchOperator.Equals(QuerySearchItemOperator.Equals))
					return m_guid_markerid;
				else
					throw new NotSupportedException("Marker id search criterion only supports equal search operator together with logical and.");
			}
			else
				return base.AddSearchCriterionForID(value, searchOperator, logicalAnd);
		}

		// -------------------------------------------------------------------------
		public override bool SetSearchCriterion<T>(Guid criterionId, T value)
		{
			// set barcode
			if (criterionId.Equals(m_guid_barcode))
			{
				// A null reference fails the is-string test, so passing null throws here instead
				// of clearing the barcode. The same holds for the QR code below.
				if (value is string)
				{
					this.Barcode = value as string;
					return true;
				}
				else
					throw new NotSupportedException("Changing the value type of a barcode is not allowed.");
			}
			// set qrcode
			else if (criterionId.Equals(m_guid_qrcode))
			{
				if (value is string)
				{
					this.Qrcode = value as string;
					return true;
				}
				else
					throw new NotSupportedException("Changing the value type of a qr code is not allowed.");
			}
			// set marker id
			else if (criterionId.Equals(m_guid_markerid))
			{
				if (value is int)
				{
					this.MarkerId = (value as int?).Value;
					return true;
				}
				else
					throw new NotSupportedException("Changing the value type of a marker id is not allowed.");
			}
			else
				return base.SetSearchCriterion(criterionId, value);
		}
		#endregion

		protected override CYVIVEXClassList<BaseClass> EvaluateRowCollection()
		{
			CYVIVEXClassList<BaseClass> resultClasses = new CYVIVEXClassList<BaseClass>();

			// Each scannable meta class gets its own base-class working query filtered to that
			// class, and the hits are merged without duplicates.
			foreach (MetaClass scanableMetaClass in this.ScannableMetaClasses())
			{
				var baseQuery = this.InternalCreateWorkingInstance(true, this.Environment.GetSystemMetaClass(SystemObjects.BASECLASS));
				baseQuery.InternalSetFilterClass(scanableMetaClass);

				string markerIdPropName;
				// narrow down by expression
				if (m_markerId != null && this.Environment.TryGetSystemString(SystemStrings.MARKERID, out markerIdPropName))
				{
					baseQuery.AddSearchCriterion(markerIdPropName, -1, this.MarkerId, QuerySearchItemOperator.Equals, true);
				}

				string propName;
				// narrow down by expression
				if (this.Barcode != null && this.Environment.TryGetSystemString(SystemStrings.BARCODE, out propName))
				{
					baseQuery.AddSearchCriterion(propName, -1, this.Barcode, QuerySearchItemOperator.Equals, true);
				}

				// narrow down by expression
				if (this.Qrcode != null && this.Environment.TryGetSystemString(SystemStrings.QRCODE, out propName))
				{
					baseQuery.AddSearchCriterion(propName, -1, this.Qrcode, QuerySearchItemOperator.Equals, true);
				}

				// A failure for one meta class is logged with code 2009 and the loop moves on, so
				// the result may hold hits from the other classes only.
				try
				{
					resultClasses.AddRangeUnique(baseQuery.Evaluate());
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(2009, this, ex);
				}
			}

			// support multiple marker
			if (this.SupportMultipleMarkers)
			{
				resultClasses.AddRangeUnique(this.EvaluteMultiScanResult());
			}

			return resultClasses;
		}

		protected override CYVIVEXClassList<BaseClass> EvaluteMultiScanResult()
		{
			// With both a barcode and a QR code set, only objects found by both scans are
			// returned. With just one set, its hits pass through unchanged, and with neither the
			// result is empty. Example: barcode hits A and B and QR hits B and C, giving B. The
			// marker id plays no part here.
			bool useIntersection = this.Barcode != null && this.Qrcode != null;

			CYVIVEXClassList<BaseClass> barcodeList = new CYVIVEXClassList<BaseClass>();
			CYVIVEXClassList<BaseClass> qrCodeList = new CYVIVEXClassList<BaseClass>();
			CYVIVEXClassList<BaseClass> resultList = new CYVIVEXClassList<BaseClass>();

			if (this.Barcode != null)
			{
				barcodeList.AddRangeUnique(this.PerformMultiScan(ScanMarkerType.Barcode, this.Barcode));
			}
			if (this.Qrcode != null)
			{
				qrCodeList.AddRangeUnique(this.PerformMultiScan(ScanMarkerType.QRCode, this.Qrcode));
			}

			if (useIntersection)
			{
				// get intersection
				foreach (BaseClass bClass in barcodeList)
				{
					if (qrCodeList.Contains(bClass))
					{
						resultList.AddUnique(bClass);
					}
				}
			}
			else
			{
				resultList.AddRangeUnique(barcodeList);
				resultList.AddRangeUnique(qrCodeList);
			}
			return resultList;
		}

		protected override SystemClassification GetClassificationInstance()
		{
			return new ObjectWithIdMarkerClassification(this.Environment);
		}

		#region query

		/// <summary>
		/// The copy receives the filter class, the scannable meta classes and the multi-marker
		/// flag. The marker id, barcode and QR code values are not copied.
		/// </summary>
		protected override Query DeliverNewWorkingInstance()
		{
			OpticalMarkerScanQuery query = OpticalMarkerScanQuery.CreateTemporaryInstance(this.Environment, this.FilterClass);
			query.SetScannableMetaClasses(this.ScannableMetaClasses());
			query.SupportMultipleMarkers = SupportMultipleMarkers;

			return query;
		}
		#endregion
	}
}
