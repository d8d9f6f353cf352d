/*
 * Identification marker holding an ID and an optional name; MarkerManager creates these when
 * parsing ID elements. Equality and hashing go by ID only, so two markers with the same non-null
 * ID are equal whatever their names. A marker with a null ID is equal to nothing, not even itself.
 */
using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
	public class IdMarker : IIdentificationMarker<string>
	{
		private string mName;
		private string mID;

		public IdMarker()
		{
		}

		public IdMarker(string ID)
		{
			mID = ID;
		}

		public IdMarker(string name, string ID) : this(ID)
		{
			mName = name;
		}

		public MarkerTypes Type
		{
			get { return MarkerTypes.Identification; }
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

		/// <summary>
		/// Gives "name: id", e.g. "Door: 42", or just the ID when the name is empty; a null ID
		/// gives "" even if a name is set.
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

		public override bool Equals(object obj)
		{
			var idMarker = obj as IdMarker;
			return (idMarker != null)
				&& (idMarker.ID != null)
				&& (this.ID != null)
				&& idMarker.ID.Equals(this.ID);
		}

		public override int GetHashCode()
		{
			return mID == null ? base.GetHashCode() : mID.GetHashCode();
		}
	}
}
