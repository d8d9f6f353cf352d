/*
 * Declares the trilateration beacon meta class. It is a child of the beacon meta class passed in,
 * adds a reference location property, and assigns one classification whose identifier is a public
 * static field of this class. It sets no system object tag and reports the event class type.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class TrilaterationBeaconMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("30d32063-ce32-49ff-9a93-3a4bbddfa75a");
		private const string NAME = "TRILATERATION_BEACON";
		private const string NAMESPACE = "System.Geo";
		private const string DESCRIPTION = "Trilateration beacon configurations";
		/// <summary>
		/// The constructor passes this value to DefineClassifications. Because it is public and
		/// static, other code can test for the classification without an instance.
		/// </summary>
		public static Guid SYSCLS_TRILATERATION_BEACON_UID = Guid.Parse("d5d3e4a2-f6c1-4b17-af25-ce579b3ffdec");

		/// <summary>
		/// Returned unchanged by Inheritance, so it is null if the caller passed null.
		/// </summary>
		private BeaconMetaClass _parent;

		public TrilaterationBeaconMetaClass(CYVIVEXEnvironment environment, BeaconMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			_parent = parent;

			DefineMetaProperties(new List<Guid>
			{BeaconMetaProperties.PROPERTY_UID_REFERENCE_LOCATION});
			DefineClassifications(new List<Guid> { SYSCLS_TRILATERATION_BEACON_UID });
		}
		#endregion

		#region Overrides
		public override MetaClass Inheritance
		{
			get	{ return  _parent;}
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.UbikEvent;}
			set { }
		}
		#endregion
	}
}
