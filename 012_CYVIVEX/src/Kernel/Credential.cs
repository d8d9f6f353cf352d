/*
 * Request data for opening a session. SessionDetails holds device, client, tenant and application
 * context, and leaves validity and the login identifier to subclasses. LoginDetails answers both
 * from a login name. CredentialDetails adds a password. SSODetails delegates both questions to its
 * SSO processor.
 */
namespace CYVIVEX.Kernel
{
	public class CredentialDetails : LoginDetails
	{
		public string Password
		{
			get; set;
		}
	}

	public class LoginDetails : SessionDetails
	{
		public string LoginName
		{
			get; set;
		}

		public string DomainName
		{
			get; set;
		}

		public override bool IsValid()
		{
			// Only the login name is checked; an empty DomainName still counts as valid.
			return !string.IsNullOrEmpty(LoginName);
		}

		public override string GetLoginID()
		{
			return LoginName;
		}
	}

	public abstract class SessionDetails
	{
		public abstract bool IsValid();
		public abstract string GetLoginID();


		public string SatelliteName
		{
			get; set;
		}

		public string Application
		{
			get; set;
		}

		public string Context
		{
			get; set;
		}

		public string Model
		{
			get; set;
		}

		public string Manufacturer
		{
			get; set;
		}

		public string OSVersionCode
		{
			get; set;
		}

		public GeoInformation Geo
		{
			get; set;
		}

		public Tenant Tenant
		{
			get; set;
		}

		public IClientInformation ClientInformation
		{
			get; set;
		}

		public CYVIVEX.Service.DTO.V220.OSTypes OsType
		{
			get; set;
		}

		public Archon.IArchonHandler ArchonHandler
		{
			get; set;
		}
	}

	public class SSODetails : SessionDetails
	{
		public SSO.ISSOProcessor Processor
		{
			get;
			set;
		}

		public override bool IsValid()
		{
			// Processor must be assigned first; otherwise this call throws NullReferenceException.
			return Processor.IsValid();
		}

		public override string GetLoginID()
		{
			return Processor.GetLoginID();
		}
	}
}
