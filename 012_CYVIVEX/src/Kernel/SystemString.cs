using System;
using System.Collections.Generic;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// Contains the definition for a mapping between a name and a name within a specified system.
	/// </summary>
	public class SystemString : ContentClass
	{
		#region public Properties

		/// <summary>
		/// Returns the name.
		/// </summary>
		public override String Name
		{
			// The name is derived from KEY (the member first declared with it) and the setter
			// ignores assignments. An undefined key gives null.
			get { return Utility.EnumUtility.GetMember((SystemStrings)KEY)?.Name; }
			set { }
		}

		/// <summary>
		/// Set or returns the string value of the string.
		/// </summary>
		public virtual String SYSSTRING_VALUE
		{
			get
			{
				BaseProperty property;
				if (this.TryGetSystemProperty(SystemStrings.VALUE, typeof(Property<string>), out property))
					return ((Property<String>)property).Value;
				// Without a VALUE property, the value reads as an empty string.
				return "";
			}
			set
			{
				// Locked strings reject changes. A missing VALUE property throws
				// KeyNotFoundException.
				if (this.Locked)
					throw new InvalidOperationException();

				BaseProperty property;
				if (this.TryGetSystemProperty(SystemStrings.VALUE, typeof(Property<string>), out property))
					((Property<String>)property).Value = value;
				else
					throw new KeyNotFoundException();
			}
		}

		/// <summary>
		/// Set or returns the key value of the string.
		/// </summary>
		public virtual int KEY
		{
			get
			{
				BaseProperty property;
				if (this.TryGetSystemProperty(SystemStrings.KEY, typeof(Property<int>), out property))
					return ((Property<int>)property).Value;
				// -1 means no KEY property is present.
				return -1;
			}
			set
			{
				// Locked strings reject key changes. A missing KEY property throws
				// KeyNotFoundException.
				if (this.Locked)
					throw new InvalidOperationException();

				BaseProperty property;
				if (this.TryGetSystemProperty(SystemStrings.KEY, typeof(Property<int>), out property))
					((Property<int>)property).Value = value;
				else
					throw new KeyNotFoundException();
			}
		}

		#endregion
	}
}
