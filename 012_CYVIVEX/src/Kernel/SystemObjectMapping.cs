using System;
using System.Collections.Generic;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// Contains a mapping of the name and the ID of a system object.
	/// </summary>
	public class SystemObjectMapping : ContentClass
	{
		#region public Properties

		/// <summary>
		/// Returns the name.
		/// </summary>
		public override String Name
		{
			// The name is derived from KEY (the member first declared with it) and the setter
			// ignores assignments. A KEY that is not a defined SystemObjects value gives null.
			get { return Utility.EnumUtility.GetMember((SystemObjects)KEY)?.Name; }
			set { }
		}

		/// <summary>
		/// Set or returns the key value of the mapping.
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
				// Locked mappings reject changes. A missing KEY property throws
				// KeyNotFoundException instead of creating one.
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
