using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
	#region CyvivexContent
	/// <summary>
	/// These KnownType entries let the versioned subclasses be deserialized wherever the base
	/// CyvivexContent type is declared.
	/// </summary>
	[KnownType(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V250.CyvivexContent))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
	[KnownType(typeof(CyvivexContent))]
	[DataContract]
	public class CyvivexContent : IEquatable<CyvivexContent>, CYVIVEX.Kernel.Interfaces.IUniqueIdentifiable, CYVIVEX.Content.ACM.IACMCyvivexContent
	{
		#region overrides
		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return this.UID.GetHashCode();
		}
		#endregion overrides

		#region Properties
		/// <summary>
		/// Unique identification of the instance.
		/// </summary>
		[DataMember]
		virtual public Guid UID { get; set; }

		[DataMember]
		public string[] DisplayStrings { get; set; }

		[DataMember]
		public Guid MetaClassID { get; set; }

		[DataMember]
		public PropertyValue[] PropertyValues { get; set; }
		#endregion Properties

		#region IACMCyvivexContent Members
		/// <summary>
		/// The result is a new array, so changing it does not change PropertyValues. AddRange
		/// throws ArgumentNullException when PropertyValues is null.
		/// </summary>
		public virtual CYVIVEX.Content.ACM.IACMPropertyValue[] GetPropertyValues()
		{
			List<CYVIVEX.Content.ACM.IACMPropertyValue> ret = new List<CYVIVEX.Content.ACM.IACMPropertyValue>();
			ret.AddRange(this.PropertyValues);

			return ret.ToArray();
		}
		#endregion

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is CyvivexContent && Equals((CyvivexContent)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(CyvivexContent toCompare)
		{
			if (toCompare != null)
			{
				// Comparison order is UID, then DisplayStrings, then MetaClassID, then
				// PropertyValues. The first mismatch ends it. Version and IsDeleted are not part
				// of the comparison.
				Guid uid = this.UID;
				if (!uid.Equals(toCompare.UID))
					return false;
				// DisplayStrings has its own null check. Two null arrays match; one null against a
				// non-null array fails.
				if (this.DisplayStrings != null)
				{
					if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.DisplayStrings, toCompare.DisplayStrings))
						return false;
				}
				else if (toCompare.DisplayStrings != null)
					return false;
				Guid metaClassID = this.MetaClassID;
				if (!metaClassID.Equals(toCompare.MetaClassID))
					return false;
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.PropertyValues, toCompare.PropertyValues))
					return false;

				return true;
			}
			else
				return false;
		}

		#region CYVIVEX.Kernel.Interfaces.IVersionable Members

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		[DataMember]
		virtual public int Version { get; set; }

		#endregion

		#region CYVIVEX.Kernel.Interfaces.IMarkForDelete Members

		[DataMember]
		virtual public bool IsDeleted { get; set; }

		#endregion

	}
	#endregion CyvivexContent

	#region BC...
	#region BC results

	#region BCContentDeltaShipments
	/// <summary>
	/// Used to transport the chnages on a tree.
	/// </summary>
	[DataContract]
	public class BCContentDeltaShipments : BroadcastEnvelope, IEquatable<BCContentDeltaShipments>
	{
		#region Temp
		private TreeItem<CyvivexContent>[] m_data;

		[DataMember]
		public TreeItem<CyvivexContent>[] Data 
		{
			get
			{
				return m_data;
			}
			set
			{
				// Setting Data also fixes Records and the runtime. Assigning it is what marks the
				// shipment as finished.
				m_data = value;
				// Records counts every node in the tree, not just the roots. A null array gives 0.
				if (m_data != null)
					base.Records = this.GetRecordsRecursive(new List<TreeItem<CyvivexContent>>(m_data));
				else
					base.Records = 0;

				// The runtime is measured up to the last assignment of Data, so a later
				// reassignment overwrites the earlier duration.
				base.StopTimer();
			}
		}
		private int GetRecordsRecursive(List<TreeItem<CyvivexContent>> m_data)
		{
			// For example, two roots where one has three children and one of those has a child
			// give 2 + 3 + 1 = 6. Null items and null Children lists add nothing.
			int ret = 0;
			if (m_data != null)
			{
				ret += m_data.Count;
				foreach (var item in m_data)
					if (item != null)
						ret += this.GetRecordsRecursive(item.Children);
			}
			return ret;
		}
		#endregion Temp

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCContentDeltaShipments && Equals((BCContentDeltaShipments)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(BCContentDeltaShipments other)
		{
			if (other != null)
			{
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.Data, other.Data))
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCContentDeltaShipments

	#region BCCreateContentResult
	/// <summary>
	/// Object to identify the result of a CreateContent method.
	/// </summary>
	[DataContract]
	public class BCCreateContentResult : BroadcastEnvelope, IEquatable<BCCreateContentResult>
	{
		[DataMember]
		public CreateContentResult CreateContentResult { get; set; }

		public void SetSuccess(bool success)
		{
			this.OK = success;
			base.StopTimer();
		}

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCCreateContentResult && Equals((BCCreateContentResult)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(BCCreateContentResult toCompare)
		{
			if (toCompare != null)
			{
				if (this.CreateContentResult != null)
				{
					if (!this.CreateContentResult.Equals(toCompare.CreateContentResult))
						return false;
				}
				else if (toCompare.CreateContentResult != null)
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCCreateContentResult

	#region BCDataShipment
	/// <summary>
	/// Used to transport a single Cyvivex content.
	/// </summary>
	[DataContract]
	public class BCDataShipment : BroadcastEnvelope, IEquatable<BCDataShipment>
	{
		#region Temp
		private CyvivexContent m_data;

		[DataMember]
		public CyvivexContent Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
				// A null value leaves Records at whatever it held before, rather than resetting it
				// to 0.
				if (m_data != null)
					base.Records = 1;

				// The timer stops on every assignment, null included.
				base.StopTimer();
			}
		}
		#endregion Temp

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCDataShipment && Equals((BCDataShipment)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(BCDataShipment toCompare)
		{
			if (toCompare != null)
			{
				// The result depends only on Data. The envelope fields such as OK, Records and
				// ErrorCode are not compared.
				if (this.Data != null)
					return this.Data.Equals(toCompare.Data);
				else
					return toCompare.Data == null;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCDataShipment

	#region BCDataShipments
	/// <summary>
	/// Used to transport more than one CyvivexContent.
	/// </summary>
	[DataContract]
	public class BCDataShipments : BroadcastEnvelope, IEquatable<BCDataShipments>
	{
		#region Temp
		private CyvivexContent[] m_data;

		[DataMember]
		public CyvivexContent[] Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
				// Records equals the array length, and a null array gives 0.
				if (m_data != null)
					base.Records = m_data.Length;
				else
					base.Records = 0;

				base.StopTimer();
			}
		}
		#endregion Temp

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCDataShipments && Equals((BCDataShipments)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(BCDataShipments other)
		{
			if (other != null)
			{
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.Data, other.Data))
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCDataShipments

	#region BCMetaDefinitions
	/// <summary>
	/// Used to transport Meta definitions.
	/// </summary>
	[DataContract]
	public class BCMetaDefinitions : BroadcastEnvelope, IEquatable<BCMetaDefinitions>
	{
		#region Temp
		private MetaDefinition[] m_data;

		[DataMember]
		public MetaDefinition[] Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
				// A null array leaves Records unchanged.
				if (m_data != null)
					base.Records = m_data.Length;

				base.StopTimer();
			}
		}

		[DataMember]
		public SelectiveList[] SelectiveLists { get; set; }

		/// <summary>
		/// Version and VersionTimeStamp carry no DataMember, so they are not serialized and are not
		/// compared in Equals.
		/// </summary>
		public int Version { get; set; }

		public DateTime VersionTimeStamp { get; set; }

		#endregion Temp

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCMetaDefinitions && Equals((BCMetaDefinitions)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(BCMetaDefinitions other)
		{
			if (other != null)
			{
				// Both the definitions and the selective lists must match.
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.Data, other.Data))
					return false;
				return CYVIVEX.Kernel.DataComparationUtil.CompareList(this.SelectiveLists, other.SelectiveLists);
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCMetaDefinitions

	#region BCUpdateContentResult
	/// <summary>
	/// Wrapper object to deliver the results of an UpdateContent method.
	/// </summary>
	[DataContract]
	public class BCUpdateContentResult : BroadcastEnvelope, IEquatable<BCUpdateContentResult>
	{
		#region Temp
		[DataMember]
		public UpdateContentResult UpdateContentResult { get; set; }
		#endregion Temp

		public void SetSuccess(bool success)
		{
			// Setting the outcome also stops the timer, so the runtime reported covers work up to
			// this call.
			this.OK = success;
			base.StopTimer();
		}

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCUpdateContentResult && Equals((BCUpdateContentResult)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(BCUpdateContentResult toCompare)
		{
			if (toCompare != null)
			{
				if (this.UpdateContentResult != null)
				{
					if (!this.UpdateContentResult.Equals(toCompare.UpdateContentResult))
						return false;
				}
				else if (toCompare.UpdateContentResult != null)
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCUpdateContentResult

	#region BCUpdateContentsResult

	/// <summary>
	/// Wrapper object to deliver results of the UpdateContents operation.
	/// </summary>
	[DataContract]
	public class BCUpdateContentsResult : BroadcastEnvelope, IEquatable<BCUpdateContentsResult>
	{
		#region Temp	
		[DataMember]
		public UpdateContentResult[] UpdateContentResults { get; set; }
		#endregion Temp

		public void SetSuccess(bool success)
		{
			// Same as the single-result variant: the outcome flag is set and the duration is
			// recorded in one step.
			this.OK = success;
			base.StopTimer();
		}

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is BCUpdateContentsResult && Equals((BCUpdateContentsResult)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(BCUpdateContentsResult toCompare)
		{
			if (toCompare != null)
			{
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.UpdateContentResults, toCompare.UpdateContentResults))
					return false;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equals
	}
	#endregion BCUpdateContentsResult


	#region BroadcastEnvelope
	/// <summary>
	/// Base class for all broadcast objects.
	/// </summary>
	[DataContract]
	public class BroadcastEnvelope : ErrorContainer
	{
		#region Temp
		[DataMember]
		[System.ComponentModel.DefaultValue(false)]
		public bool OK { get; set; }

		/// <summary>
		/// The clock starts when the envelope is constructed. TimeStamp and ProcessRuntime both
		/// measure from this moment.
		/// </summary>
		DateTime m_start = DateTime.Now;
		double m_duration = 0.0;

		[DataMember]
		virtual public int Records { get; set; }

		[DataMember]
		public string TimeStamp
		{
			// The local construction time, or the received value after deserialization.
			get { return m_start.ToString("yyyy.MM.dd HH:mm:ss"); }
			set { DateTime.TryParseExact(value, "yyyy.MM.dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out m_start); }
		}

		[DataMember]
		public double ProcessRuntime
		{
			// The value is read-only in practice. It stays 0.0 until StopTimer runs, and incoming
			// values are ignored.
			get { return m_duration; }
			set { }
		}

		[DataMember]
		public string CustomizingVersion
		{
			get { return m_versionNumber; }
			set { m_versionNumber = value; }
		}

		/// <summary>
		/// "?" is what is reported when no environment information has been set.
		/// </summary>
		private string m_versionNumber = "?";

		[DataMember]
		public string EnvironmentAliveSince
		{
			get
			{
				// DateTime.MinValue means "not set", and it is shown as "?".
				if (m_environmentAliveSince > DateTime.MinValue)
					return m_environmentAliveSince.ToString("yyyy.MM.dd HH:mm:ss");
				else
					return "?";
			}
			set { }
		}
		private DateTime m_environmentAliveSince = DateTime.MinValue;

		protected virtual void StopTimer()
		{
			// The duration is in milliseconds since construction. Each call overwrites the
			// previous result.
			m_duration = (DateTime.Now - m_start).TotalMilliseconds;
		}

		public virtual void SetEnvironmentInformation(CYVIVEX.Kernel.IUBIKEnvironmentInformation environment)
		{
			// A null environment leaves the "?" defaults in place.
			if (environment != null)
				try
				{
					// Exceptions from the environment are swallowed. If the version is read and
					// CreationTimeStamp then throws, only the version is kept.
					this.m_versionNumber = environment.VersionNumber;
					this.m_environmentAliveSince = environment.CreationTimeStamp;
				}
				catch (Exception)
				{ }
		}

		#endregion Temp
	}
	#endregion BroadcastEnvelope

	#region CreateContentResult
	/// <summary>
	/// Object to identify the result of a CreateContent method.
	/// </summary>
	[DataContract]
	public class CreateContentResult : UpdateContentResult, IEquatable<CreateContentResult>
	{
		#region Temp
		[DataMember]
		public bool Created { get; set; }

		[DataMember]
		public Guid OriginID { get; set; }

		#endregion Temp

		#region Equals
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public bool Equals(object obj)
		{
			return (obj is CreateContentResult && Equals((CreateContentResult)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(CreateContentResult toCompare)
		{
			if (toCompare != null)
			{
				if ((!this.Created == toCompare.Created))
					return false;
				if (!base.Equals(toCompare))
					return false;

				return true;
			}
			else
				return false;
		}
		#endregion Equals
	}
	#endregion CreateContentResult

	#endregion BC results

	#region DTOInstance
	/// <summary>
	/// Basic definition of a DTO instance.
	/// </summary>
	[DataContract]
	public abstract class DTOInstance
	{
		/// <summary>
		/// Gets or sets the service version.
		/// </summary>
		/// <value>The service version.</value>
		protected ServiceVersions ServiceVersion { get; set; }
	}
	#endregion DTOInstance

	#region ErrorContainer
	/// <summary>
	/// Base class for method responses.
	/// </summary>
	[DataContract]
	public abstract class ErrorContainer
	{
		/// <summary>
		/// ErrorCode is a bit set. Codes from several failures are combined with OR.
		/// </summary>
		[DataMember]
		public int ErrorCode { get; set; }

		[DataMember]
		public string ErrorText { get; set; }

		/// <summary>
		/// The separator between single ErrorTexts in ErrorText property.
		/// </summary>
		public const string ERRORTEXT_SEPARATOR = "; ";

		public void SetErrorCode(BroadcastErrorCodes code, string errorText)
		{
			// A code is applied only when it is positive and shares no bit with the codes already
			// set. For example, ErrorCode 4 and code 6 share bit 4, so neither the code nor its
			// text is added. Only the first text per code is ever kept.
			int value = Convert.ToInt32(code);
			if (value > 0 && (value & this.ErrorCode) == 0)
				this.SetErrorCodes(value, errorText)
				;
		}

		public void SetErrorCodes(int errorCodes, string errorTexts)
		{
			// Bits are merged even when no text is given.
			ErrorCode |= errorCodes;
			if (!string.IsNullOrEmpty(errorTexts))
			{
				// Incoming text can hold several messages joined by "; ". Each message is added
				// separately, and empty pieces are dropped.
				string[] texts = errorTexts.Split(new string[] { ERRORTEXT_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
				foreach (var errorText in texts)
				{
					// A message already contained in ErrorText, even as a substring, is skipped.
					// For example, with "Timeout; Denied", adding "Denied; Lost" gives "Timeout;
					// Denied; Lost".
					if (!string.IsNullOrEmpty(ErrorText) && !string.IsNullOrEmpty(errorText) && !ErrorText.Contains(errorText))
						ErrorText += (ERRORTEXT_SEPARATOR + errorText);
					else if (string.IsNullOrEmpty(ErrorText))
						ErrorText = errorText;
				}
			}
		}
	}
	#endregion ErrorContainer

	#region MetaDefinition
	/// <summary>
	///  Wrapper class to transport Meta definition data, e.g. from the CMS to the content client.
	/// </summary>
	[KnownType(typeof(CYVIVEX.Service.DTO.V250.MetaDefinition))]
	[KnownType(typeof(MetaDefinition))]
	[DataContract]
	public class MetaDefinition : DTOInstance, IEquatable<MetaDefinition>
	{
		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaDefinition"/> class.
		/// </summary>
		public MetaDefinition()
		{
			// The parameterless constructor, also used when nothing else sets a version, defaults
			// to V213.
			this.ServiceVersion = ServiceVersions.V213;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaDefinition"/> class.
		/// </summary>
		/// <param name="version">The version.</param>
		public MetaDefinition(ServiceVersions version)
		{
			this.ServiceVersion = version;
		}

		/// <summary>
		/// Downgrades the specified target definition.
		/// </summary>
		/// <param name="targetMetaDef">The target definition.</param>
		public virtual void Downgrade(MetaDefinition targetMetaDef)
		{
			// The arrays are assigned by reference, so the source and the target share them.
			// MetaProperties is not copied here.
			if (targetMetaDef != null)
			{
				targetMetaDef.ID = this.ID;
				targetMetaDef.DisplayString = this.DisplayString;
				targetMetaDef.SystemIdentifier = this.SystemIdentifier;
				targetMetaDef.ClassType = this.ClassType;
				targetMetaDef.ChildDefinitions = this.ChildDefinitions;
				targetMetaDef.Image = this.Image;
				targetMetaDef.Classifications = this.Classifications;
			}
		}

		[DataMember]
		public Guid ID { get; set; }

		[DataMember]
		public string DisplayString { get; set; }

		[DataMember]
		public int SystemIdentifier { get; set; }

		[DataMember]
		public int ClassType { get; set; }

		private List<MetaProperty> metaProperties;

		[DataMember]
		virtual public MetaProperty[] MetaProperties
		{
			get
			{
				// The getter never returns null: an unset list gives an empty array. Each call
				// returns a new array, so editing it does not change the definition.
				if (this.metaProperties == null)
					return new MetaProperty[] { };

				return this.metaProperties.ToArray();
			}
			set
			{
				// Assigning null clears the list, and a later read then returns an empty array. A
				// non-null value is copied, so later changes to the caller's array have no effect
				// here.
				if (value == null)
				{
					this.metaProperties = null;
					return;
				}

				this.metaProperties = new List<MetaProperty>();
				this.metaProperties.AddRange(value);
			}
		}

		/// <summary>
		/// Gets or sets the child definitions.
		/// </summary>
		/// <value>The child definitions.</value>
		[DataMember]
		public Guid[] ChildDefinitions { get; set; }

		[DataMember]
		public byte[] Image { get; set; }

		[DataMember]
		public Guid[] Classifications { get; set; }

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is MetaDefinition && Equals((MetaDefinition)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(MetaDefinition toCompare)
		{
			if (toCompare != null)
			{
				Guid id = this.ID;
				if (!id.Equals(toCompare.ID))
					return false;
				if (this.DisplayString != null)
				{
					if (!this.DisplayString.Equals(toCompare.DisplayString))
						return false;
				}
				else if (toCompare.DisplayString != null)
					return false;
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.MetaProperties, toCompare.MetaProperties))
					return false;
				if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.ChildDefinitions, toCompare.ChildDefinitions))
					return false;
				if (this.Image != null)
				{
					if (toCompare.Image == null || !this.Image.SequenceEqual(toCompare.Image))
						return false;
				}
				else
					if (toCompare.Image != null)
						return false;
				if (this.Classifications != null)
				{
					if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.Classifications, toCompare.Classifications))
						return false;
				}
				else
					if (toCompare.Classifications != null)
						return false;

				return true;
			}
			else
				return false;
		}
	}
	#endregion MetaDefinition

	#region MetaProperty
	/// <summary>
	/// Lists every versioned MetaProperty subclass, so that any of them can be deserialized where
	/// MetaProperty is declared.
	/// </summary>
	[KnownType(typeof(CYVIVEX.Service.DTO.V262.GuidMetaProperty))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V262.MetaProperty))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V244.MetaProperty))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V240.MetaProperty))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V213.MetaProperty))]
	[KnownType(typeof(CYVIVEX.Service.DTO.V212.MetaProperty))]
	[KnownType(typeof(MetaProperty))]
	[DataContract]
	public class MetaProperty : DTOInstance, IEquatable<MetaProperty>
	{
		[DataMember]
		public Guid ID { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int PropertyType { get; set; }

		[DataMember]
		public string Unit { get; set; }

		[DataMember]
		virtual public int OrderID { get; set; }

		[DataMember]
		public bool Locked { get; set; }

		[DataMember]
		public string FormatString { get; set; }

		[DataMember]
		public int Priority { get; set; }

		[DataMember]
		public int IndexCount { get; set; }

		[DataMember]
		public DefaultValues InitialValues { get; set; }

		[DataMember]
		public DefaultValues DefaultValues { get; set; }

		[DataMember]
		public Guid? SelectiveList { get; set; }

		[DataMember]
		public bool NeedsValidation { get; set; }

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return (obj is MetaProperty && Equals((MetaProperty)obj));
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash is based on ID alone. This stays consistent with Equals, because equal
			// instances always share an ID.
			return this.ID.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(MetaProperty toCompare)
		{
			if (toCompare != null)
			{
				Guid id = this.ID;
				if (!id.Equals(toCompare.ID))
					return false;
				if (this.Name != null)
				{
					if (!this.Name.Equals(toCompare.Name))
						return false;
				}
				else if (toCompare.Name != null)
					return false;
				if (this.Description != null)
				{
					if (!this.Description.Equals(toCompare.Description))
						return false;
				}
				else if (toCompare.Description != null)
					return false;
				if (this.PropertyType != toCompare.PropertyType)
					return false;
				if (this.Unit != null)
				{
					if (!this.Unit.Equals(toCompare.Unit))
						return false;
				}
				else if (toCompare.Unit != null)
					return false;
				if (this.FormatString != null)
				{
					if (!this.FormatString.Equals(toCompare.FormatString))
						return false;
				}
				else if (toCompare.FormatString != null)
					return false;
				if (this.OrderID != toCompare.OrderID)
					return false;
				// Nullable Equals treats two unset values as equal, and an unset value against a
				// set one as unequal.
				if (!this.SelectiveList.Equals(toCompare.SelectiveList))
					return false;
				// DefaultValues comparison is delegated to the subclass's Equals, which only
				// matches the same concrete wrapper type.
				if (this.InitialValues != null)
				{
					if (!this.InitialValues.Equals(toCompare.InitialValues))
						return false;
				}
				else if (toCompare.InitialValues != null)
					return false;
				if (this.DefaultValues != null)
				{
					if (!this.DefaultValues.Equals(toCompare.DefaultValues))
						return false;
				}
				else if (toCompare.DefaultValues != null)
					return false;
				if (this.Priority != toCompare.Priority)
					return false;
				// Locked and Description are checked differently: Description is compared, while
				// Locked is not part of equality.
				if (this.IndexCount != toCompare.IndexCount)
					return false;
				if (this.NeedsValidation != toCompare.NeedsValidation)
					return false;

				return true;
			}
			else
				return false;
		}
	}
	#endregion MetaProperty
	#endregion BC...
}
