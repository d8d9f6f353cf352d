/*
 * Checks time-limited tokens. A token string is first un-substituted character by character, then
 * Base64-decoded and RSA-decrypted with a key read from application settings. The result is read
 * as a Guid whose bytes encode a UTC timestamp. Instance returns one shared object, created lazily
 * under a lock. IsTokenValid calls Extract, which calls Decrypt, and accepts the token only when
 * its timestamp is within five minutes of the current UTC time.
 */
using System;
using System.Security.Cryptography;

namespace CYVIVEX.Kernel
{
	public class AuthenticationManager : PublicAuthenticationManager
	{
		private static AuthenticationManager m_instance = null;
		private const int MAX_VALID_IN_MINUTES = 5;
		private static object threadLock = new Object();
		/// <summary>
		/// Read once by the static initializer, so a changed setting only takes effect in a new
		/// process.
		/// </summary>
		private static string _privateKey = System.Configuration.ConfigurationManager.AppSettings["CYVIVEX.TokenPrivateKey"]; // Internal Key (RSA key XML from the application settings)

		public static AuthenticationManager
		Instance
		(
		)
		{
			// Checking and creating inside the lock ensures that concurrent first callers all
			// receive the same instance.
			lock (threadLock)
			{
				if (m_instance == null)
				{
					m_instance = new AuthenticationManager();
				}
			}
			return m_instance;
		}

		private Nullable<Guid>
		Decrypt
		(
			string enc /*in*/
		)
		{
			Nullable<Guid> res = null;
			try
			{
				byte[] plainText;
				string encrypted = enc;
				// Entries of m_replacements are turned back into the entries of m_replace at the
				// same index, in array order, before Base64 decoding.
				for (int i = 0; i < m_replace.Length; i++)
				{
					encrypted = encrypted.Replace(m_replacements[i], m_replace[i]);
				}
				RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
				plainText = Convert.FromBase64String(encrypted);
				RSA.FromXmlString(_privateKey);

				// Passing true selects OAEP padding. The Guid constructor accepts only 16 bytes,
				// so any other plaintext length throws and ends in the catch below.
				res = new Nullable<Guid>(new Guid(RSA.Decrypt(plainText, true)));
			}
			catch (Exception exc)
			{
				// Bad Base64, a wrong key or a padding failure is logged under code 108, and the
				// method returns null.
				CYVIVEXKernel.LogException(108, null, exc);
			}

			return res;
		}


		private bool
		Extract
		(
			string encryptedToken, /*in*/
			out int year, /*out*/
			out short month, /*out*/
			out short day, /*out*/
			out byte hour, /*out*/
			out byte min, /*out*/
			out byte sec /*out*/
		)
		{
			var uid = Decrypt(encryptedToken);
			year = 0;
			month = 0;
			day = 0;
			hour = 0;
			min = 0;
			sec = 0;

			if (uid != null)
			{
				// Year is little-endian in bytes 0 and 1; for example, bytes 20 and 8 give 20 +
				// 8*256 = 2068. Bytes 2, 3, 5 and 7 are not read.
				var buffer = uid.Value.ToByteArray();
				if (buffer != null && buffer.Length > 9)
				{
					int v0 = buffer[0];
					int v1 = buffer[1] * 256;
					year = v0 + v1;
					month = buffer[4];
					day = buffer[6];
					hour = buffer[8];
					min = buffer[9];
					sec = buffer[10];
					return true;
				}
			}

			return false;
		}

		public virtual bool
		IsTokenValid
		(
			string debugToken /*in*/
		)
		{
			var uid = Decrypt(debugToken);
			if (Extract(debugToken, out int year, out short month, out short day, out byte hour, out byte min, out byte sec))
			{
				// A component outside DateTime's ranges, such as month 0, makes this constructor
				// throw ArgumentOutOfRangeException out of the method.
				var dt = DateTime.SpecifyKind(new DateTime(year, month, day, hour, min, sec), DateTimeKind.Utc);
				var nw = DateTime.Now;
				// Local time is converted to UTC so that it is compared against the UTC token
				// stamp.
				var now = nw.ToUniversalTime();
				var diff = now.Subtract(dt);
				// A token more than 5 minutes older or newer than now is rejected.
				if (Math.Abs(diff.TotalMinutes) <= MAX_VALID_IN_MINUTES)
				{
					return true;
				}
			}

			return false;
		}
	}
}
