using System;
using System.Configuration;
using System.Security.Cryptography;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// Creates the short-lived tokens the kernel hands to the content service: a Guid carrying the
	/// current UTC time (year in bytes 0-1, month 4, day 6, hour 8, minute 9, second 10), RSA-encrypted
	/// with the public key of the application setting "CYVIVEX.TokenPublicKey" (RSA key XML), as
	/// Base64 made safe for URLs by the m_replace/m_replacements character swap.
	/// </summary>
	public abstract class PublicAuthenticationManager
	{
		public const string PUBLIC_KEY_SETTING = "CYVIVEX.TokenPublicKey";

		/// <summary>
		/// Base64 characters that are swapped in tokens ...
		/// </summary>
		protected static readonly string[] m_replace = new string[] { "+", "/", "=" };

		/// <summary>
		/// ... and the characters they are swapped for.
		/// </summary>
		protected static readonly string[] m_replacements = new string[] { "-", "_", "." };

		/// <summary>
		/// A token for the current time; null when no public key is configured or encryption fails.
		/// </summary>
		public virtual string GetTemporaryToken()
		{
			string publicKey = ConfigurationManager.AppSettings[PUBLIC_KEY_SETTING];
			if (String.IsNullOrWhiteSpace(publicKey))
			{
				CYVIVEXKernel.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(), 109, this, "No token key configured (" + PUBLIC_KEY_SETTING + ")");
				return null;
			}
			try
			{
				DateTime now = DateTime.UtcNow;
				byte[] buffer = Guid.NewGuid().ToByteArray();
				buffer[0] = (byte)(now.Year % 256);
				buffer[1] = (byte)(now.Year / 256);
				buffer[4] = (byte)now.Month;
				buffer[6] = (byte)now.Day;
				buffer[8] = (byte)now.Hour;
				buffer[9] = (byte)now.Minute;
				buffer[10] = (byte)now.Second;

				using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
				{
					rsa.FromXmlString(publicKey);
					string token = Convert.ToBase64String(rsa.Encrypt(buffer, true));
					for (int i = 0; i < m_replace.Length; i++)
					{
						token = token.Replace(m_replace[i], m_replacements[i]);
					}
					return token;
				}
			}
			catch (Exception exc)
			{
				CYVIVEXKernel.LogException(109, this, exc);
			}
			return null;
		}
	}
}
