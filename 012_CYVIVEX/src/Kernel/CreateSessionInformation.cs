/*
 * Result of a session-creation attempt: the session, its token, and separate flags for login,
 * satellite, blocking, password protection, licensing and internal errors.
 */
using System;

namespace CYVIVEX.Kernel
{
	public class CreateSessionInformation
	{
		public virtual IUBIKSession Session
		{
			get; set;
		}

		public virtual bool OK
		{
			get
			{
				// Needs both checks passed and a token assigned; the blocked, error and licence
				// flags play no part here.
				return LoginOK && SatelliteOK && Token != null;
			}
		}

		public virtual Guid? Token
		{
			get; set;
		}

		public virtual bool LoginOK { get; set; }
		public virtual bool SatelliteOK { get; set; }
		public virtual bool SatelliteBlocked { get; set; }
		public virtual bool PasswordProtectionFailed { get; set; }

		public bool InternalError
		{
			get; set;
		}

		public string AdditionalErrorText
		{
			get; set;
		}

		public bool Licensed
		{
			get; set;
		}
	}
}
