namespace CYVIVEX.Content
{
	using System;
    using CYVIVEX.Kernel;




// --------------------------------------------
// class PropertyValue<T>
// --------------------------------------------

	internal class PropertyValue<GenType>
	{
		// Value
		private bool _isNull;
		/// <summary>
		/// The origin fields hold the last saved state and IsSaved compares the current fields
		/// against them.
		/// </summary>
		private bool _originIsNull;
		private GenType _value;
		private GenType _originValue;
		/// <summary>
		/// One lock guards all four fields; the properties lock it again, which C# monitors allow
		/// because they are reentrant.
		/// </summary>
		private object valueLock = new object();


		/// <summary>
		/// Konstruktor
		/// </summary>
		public PropertyValue()
		{
			// Default values
			this.isNull = true;
			this.originIsNull = true;
			this.value = default(GenType);
			this.originValue = default(GenType);
		}

		/// <summary>
		/// Value is null
		/// </summary>
		public bool isNull
		{
			set
			{
				lock (valueLock)
				{
					_isNull = value;
				}
			}

			get
			{
				lock (valueLock)
				{
					return _isNull;
				}
			}

		}

		/// <summary>
		/// Origin value is null
		/// </summary>
		public bool originIsNull
		{
			set
			{
				lock (valueLock)
				{
					_originIsNull = value;
				}
			}

			get
			{
				lock (valueLock)
				{
					return _originIsNull;
				}
			}
		}

		/// <summary>
		/// Value
		/// </summary>
		public GenType value
		{
			set
			{
				lock (valueLock)
				{
					_value = value;
				}
			}

			get
			{
				lock (valueLock)
				{
					return _value;
				}
			}
		}

		/// <summary>
		/// Origin Value
		/// </summary>
		public GenType originValue
		{
			get
			{
				lock (valueLock)
				{
					return _originValue;
				}
			}

			set
			{
				lock (valueLock)
				{
					_originValue = value;
				}
			}
		}

		/// <summary>
		/// Determines if value has been saved
		/// </summary>
		public bool IsSaved()
		{
			lock (valueLock)
			{
				// A null current value counts as saved only when the saved state was null too,
				// whatever the stored values are.
				if (this.isNull)
				{
					return this.originIsNull;
				}
				else if ((!this.originIsNull) && (this.value.Equals(this.originValue)))
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Determines that value has been saved
		/// </summary>
		public void SetSaved()
		{
			lock (valueLock)
			{
				this.originIsNull = this.isNull;
				// GeoInformation is copied with Clone so that later edits to the live object do
				// not also change the saved copy and make IsSaved report true.
				if (this.value is GeoInformation)
				{
					this.originValue = (GenType)(this.value as GeoInformation).Clone();
				}
				else
				{
					this.originValue = this.value;
				}
			}
		}
	}
}
