using CYVIVEX.Kernel;
using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.SystemDefinitions.V440a
{
	/// <summary>
	/// Details information about id marker metaclass for CYVIVEX.
	/// </summary>
	public class IdMarkerMetaClass : SystemDesignMetaClass
	{

		/// <summary>
		/// Creates a new instance of IdMarkerMetaClass
		/// </summary>
		/// <param name="environment"></param>
		public IdMarkerMetaClass(CYVIVEXEnvironment environment)
		{
			// The UID and environment are set before the strings and properties, so they are in
			// place first.
			this.InitUidAndEnvironment(UID, environment);
			this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// An ID marker holds the marker code, its type, the owner and the metaclass reference.
			this.DefineMetaProperties(new List<Guid>() { MetaProperties_V440a.PROPERTY_UID_MARKER, MetaProperties_V440a.PROPERTY_UID_MARKER_TYPE, MainSystemMetaProperties.PROPERTY_UID_OWNER, MainSystemMetaProperties.PROPERTY_UID_METACLASS });
		}

		/// <summary>
		/// Gets the id marker inheritance metaclass of this id marker metaclass.
		/// </summary>
		public override MetaClass Inheritance
		{
			get
			{
				// Always resolved from the environment; the setter ignores assignments, so the
				// inheritance cannot be changed.
				return Environment.GetSystemMetaClass(SystemObjects.CYVIVEXMetaClass);
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets the id marker type of this id marker metaclass.
		/// </summary>
		public override MetaClassTypes ClassType
		{
			get
			{
				// The kernel makes IdMarker objects only for a System class of this UID; assigned
				// values are discarded.
				return MetaClassTypes.System;
			}
			set
			{
			}
		}

		/// <summary>
		/// The name of the id marker metaclass.
		/// </summary>
		private const string NAME = "IDMARKER";

		/// <summary>
		/// The namepsace of the id marker metaclass.
		/// </summary>
		private const string NAMESPACE = "System.Query";

		/// <summary>
		/// The description of the id marker metaclass.
		/// </summary>
		private const string DESCRIPTION = "ID Marker";

		/// <summary>
		/// The unique identifier of the id marker metaclass.
		/// </summary>
		public static Guid UID = Guid.Parse("C9F6E757-21DC-46C5-8394-36A3B191C6B4");
	}
}
