/*
 * Declares the service log meta class. Its constructor sets the identifier, environment and naming
 * strings, then declares eleven service logging properties, from the OK flag through duration. The
 * event meta class passed to the constructor is stored and returned as the parent. The class
 * reports the event class type.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	internal class ServiceLogMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		/// <summary>
		/// The constructor passes this value to InitUidAndEnvironment, so every instance built here
		/// carries the same identifier, and other code can read it from the class without an
		/// instance.
		/// </summary>
		public static Guid UID = Guid.Parse("E44A8B2E-9D9F-45EA-999C-587A1E20C7CF");
		private const string NAME = "SERVICE_LOG";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "Service Log";

		/// <summary>
		/// Stored from the constructor argument and returned unchanged by Inheritance, so a null
		/// argument gives a class with a null parent.
		/// </summary>
		private CyvivexEventMetaClass _parent;
		public ServiceLogMetaClass(CYVIVEXEnvironment environment, CyvivexEventMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			_parent = parent;
			// ServicePostLogMetaClass names this class as its parent and declares only its body
			// and content properties itself.
			DefineMetaProperties(new List<Guid>
			{ ServiceLogginMetaProperties.PROPERTY_UID_OK,
				ServiceLogginMetaProperties.PROPERTY_UID_ENDPOINT,
				ServiceLogginMetaProperties.PROPERTY_UID_METHOD_NAME,
				ServiceLogginMetaProperties.PROPERTY_UID_METHOD_PARAMETER,
				ServiceLogginMetaProperties.PROPERTY_UID_METHOD_HEADER,
				ServiceLogginMetaProperties.PROPERTY_UID_METHOD_QUERY_PARAMETERS,
				ServiceLogginMetaProperties.PROPERTY_UID_RESPONSE,
				ServiceLogginMetaProperties.PROPERTY_UID_ERROR,
				ServiceLogginMetaProperties.PROPERTY_UID_STATUS_CODE,
				ServiceLogginMetaProperties.PROPERTY_UID_TS,
				ServiceLogginMetaProperties.PROPERTY_UID_DURATION
			});
		}
		#endregion

		#region Overrides
		public override MetaClass Inheritance
		{
			get
			{
				return _parent;
			}
			set
			{
				throw new NotImplementedException();
			}
		}
		public override MetaClassTypes ClassType
		{
			get { return     MetaClassTypes.UbikEvent; }
			set {  }
		}

		#endregion
	}
}
