namespace CYVIVEX.Kernel.Scanning.Marker
{
	/// <summary>
	/// Login marker; by default a password is requested and a PIN is not.
	/// </summary>
	public class AuthenticationMarker : IIdentificationMarker<string>
	{
		private string mName;
		private string mID;
      private bool mRequestPIN;
		private bool mRequestPassword = true;

		public AuthenticationMarker()
		{
		}

		public AuthenticationMarker(string ID)
		{
			mID = ID;
		}

		public AuthenticationMarker(string name, string ID) : this(ID)
		{
			mName = name;
		}

		public MarkerTypes Type
		{
			get { return MarkerTypes.Authentication; }
		}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public string ID
		{
			get { return mID; }
			set { mID = value; }
		}

		public bool RequestPassword
		{
			get { return mRequestPassword; }
			set { mRequestPassword = value; }
		}

		public bool RequestPIN
        {
            get { return mRequestPIN; }
            set { mRequestPIN = value; }
        }

		/// <summary>
		/// Returns "" when no ID is set, the ID alone when the name is empty, otherwise "name: ID".
		/// </summary>
		public override string ToString()
		{
			if (mID != null)
			{
				if (string.IsNullOrEmpty(mName))
					return mID.ToString();

				return mName + ": " + mID.ToString();
			}

			return "";
		}

		/// <summary>
		/// Equal only to another AuthenticationMarker with the same non-null ID; two null IDs are
		/// never equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var idMarker = obj as AuthenticationMarker;
			return (idMarker != null)
			       && (idMarker.ID != null)
			       && (this.ID != null)
			       && idMarker.ID.Equals(this.ID);
		}

		/// <summary>
		/// Hash of the ID, so markers equal by ID land in the same hash bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return mID == null ? base.GetHashCode() : mID.GetHashCode();
		}
	}
}
