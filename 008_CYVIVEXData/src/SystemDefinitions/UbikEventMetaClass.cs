/*
 * Declares CyvivexEventMetaClass, tagged with SystemObjects.UbikEvent. It is a child of the
 * numeric sequence meta class passed in and declares event description and level properties. The
 * service log meta class takes an instance of this class as its parent.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CyvivexEventMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("F584415C-5A23-4FD1-A013-EA9A90E7295C");
		private const string NAME = "UBIK_EVENT";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "UBIK System Events";

		private NumericSequenceMetaClass _parent;

		public CyvivexEventMetaClass(CYVIVEXEnvironment environment, NumericSequenceMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject(SystemObjects.UbikEvent);

			DefineMetaProperties(new List<Guid>
			{ 
				LoginEventsMetaProperties.PROPERTY_UID_EVENT_DESCR,
				LoginEventsMetaProperties.PROPERTY_UID_PROP_LEVEL
			});

			// The parent is assigned after the properties are declared. Inheritance simply returns
			// this field.
			_parent = parent;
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
			// Reports the base meta class type, even though the service log classes that name this
			// class as parent report UbikEvent.
			get	{   return MetaClassTypes.BaseMetaClass;}
			set { }
		}
		#endregion
	}
}
