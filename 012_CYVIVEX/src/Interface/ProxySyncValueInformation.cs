/*
 * Pairs a proxy property's import information with an error code and passes on its meta property,
 * target name, index and type. When no import information is set, these read as null, null, -99
 * and Undefined.
 */
namespace CYVIVEX.Interface
{
	/// <summary>
	/// mapping property value
	/// </summary>
	public class ProxySyncValueInformation
	{
        public virtual ProxyValueErrorCode ErrorCode
		{
			get;
			internal set;
		}
				
		internal virtual ProxyPropertyImportInformation ImportInformation
		{
			get;
			set;
		}

		/// <summary>
		/// This constructor leaves ErrorCode at its default value.
		/// </summary>
		internal ProxySyncValueInformation(ProxyPropertyImportInformation importInfo)
		{
			ImportInformation = importInfo;
		}

		internal ProxySyncValueInformation(ProxyPropertyImportInformation importInfo, ProxyValueErrorCode errorCode)
		{
			ErrorCode = errorCode;
			ImportInformation = importInfo;
		}

		public virtual Kernel.MetaProperty ProxyMetaProperty
		{
			get
			{
				if (ImportInformation != null)
				{
					return ImportInformation.MetaProperty;
				}

				return null;
			}
		}

		public virtual string TargetPropertyname
		{
			get
			{
				if (ImportInformation != null)
				{
					return ImportInformation.TargetPropertyname;
				}

				return null;
			}

		}

		public virtual int TargetIndex
		{
			get
			{
				if (ImportInformation != null)
				{
					return ImportInformation.TargetIndex;
				}

				// -99 marks that no import information is present.
				return -99;
			}
		}

		public Kernel.PropertyTypes TargetPropertyType
		{
			get
			{
				if (ImportInformation != null)
				{
					return ImportInformation.TargetPropertyType;
				}

				return Kernel.PropertyTypes.Undefined;
			}
		}

	}
}
