/*
 * Holds one setting as a user, key and value string triple.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
	public class SettingsItem : ISettingsItem
	{

		public string User
		{
			get; set;
		}

		public string Key
		{
			get; set;
		}

		public string Value
		{
			get; set;
		}

	}
}
