/*
 * Declares the post variant of the service log. It names a service log meta class as its parent
 * and declares three more properties, for the body, the body type and the content type. Like its
 * parent, it reports the event class type.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	internal class ServicePostLogMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("7E9A4A47-CF55-475B-8E12-25DF48AE24EB");
		private const string NAME = "SERVICE_POST_LOG";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "Service Log (Post)";

		/// <summary>
		/// The null initializer has no effect, because the constructor assigns the parent argument
		/// before it defines any properties.
		/// </summary>
		private ServiceLogMetaClass _parent = null;

		public ServicePostLogMetaClass(CYVIVEXEnvironment environment, ServiceLogMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			_parent = parent;
			DefineMetaProperties(new List<Guid>
			{ ServiceLogginMetaProperties.PROPERTY_UID_BODY,
			  ServiceLogginMetaProperties.PROPERTY_UID_BODY_TYPE,
			  ServiceLogginMetaProperties.PROPERTY_UID_CONTENT_TYPE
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
