/*
 * Builds and parses the physical column names for properties. A name gets the PR_ prefix, loses
 * characters other than letters, digits and underscores, and gets _L plus the index when it is
 * indexed; a name already ending like an index suffix gets a trailing @ instead.
 * IsValidPropertyColumnName reverses this into property name and index. One shared instance is
 * created on the first read of Instance.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Retro
{
	/// <summary>
	/// Und alles kann sich ändern ...
	/// Dieser Manager erzeugt die Spaltennamen für die physischen Datenbankelemente (Tabellen, Views, ...).
	/// Wenn es mal zu Änderungen der Regeln kommen sollte, müssen nur die entsprechenden Methoden angepasst werden.
	/// </summary>
	internal class ColumnNameManager
	{
		private static ColumnNameManager instance = null;
		public static ColumnNameManager Instance
		{
			get { return instance ?? (instance = new ColumnNameManager()); }
		}

		private const string PROPERTY_COLUMN_PREFIX = "PR_";
		private const string ID_COLUMN_NAME = "ID";
		private const string META_ID_COLUMN_NAME = "METAID";
		private const string DEL_INFO_COLUMN_NAME = "DELSTATUS";
		private const string VERSION_COLUMN_NAME = "VERSION";
		private const string NAME_COLUMN_NAME = "NAME";
		private const string TENANT_COLUMN_NAME = "TENANT";

		private const string IDX_SUFFIX = "_L";
		private const string DEMASK_SUFFIX = "@";

		private const int NO_INDEX = -1;

		private System.Text.RegularExpressions.Regex regex;

		protected ColumnNameManager() { }

		public string PropertyPrefix { get { return PROPERTY_COLUMN_PREFIX; } }

		public string IDName { get { return ID_COLUMN_NAME; } }
		public string MetaIDName { get { return META_ID_COLUMN_NAME; } }
		/// <summary>
		/// Unlike ID and METAID, these fixed columns go through CreateName, so DELSTATUS becomes
		/// PR_DELSTATUS.
		/// </summary>
		public string DeleteInfoName { get { return CreateName(DEL_INFO_COLUMN_NAME); } }
		public string VersionName { get { return CreateName(VERSION_COLUMN_NAME); } }
		public string NameName { get { return CreateName(NAME_COLUMN_NAME); } }
		public string TenantName { get { return CreateName(TENANT_COLUMN_NAME); } }

		public string IndexSuffix { get { return IDX_SUFFIX; } }

		private Regex IndexSuffixRegex()
		{
			if (regex == null)
			{
				// Matches _L followed by exactly one digit at the end, so Size_L2 matches but
				// Size_L12 does not.
				var pattern = $"{IndexSuffix}\\d$";
				regex = new Regex(pattern);
			}

			return regex;
		}

		public string SuffixDeMaskingSuffix { get { return DEMASK_SUFFIX; } }

		
		public virtual string CreateName(string name)
		{
			return CreateName(name, NO_INDEX);
		}

		public virtual string CreateName(IPropertyDescriptor propDescriptor)
		{
			// ID columns keep the descriptor's name as it is, with no prefix, cleaning or index.
			if (propDescriptor.IDColumn)
				return propDescriptor.Name;
			else
				return CreateName(propDescriptor.Name, propDescriptor.Index);
		}

		public virtual string CreateName(string name, int index)
		{
			var ret = "";
			if (index < 0)
			{
				ret = CleanColumnName($"{PropertyPrefix}{name}");

				int len = IndexSuffix.Length + 1;

				// A name whose last three characters start with _L would read back as indexed, so
				// @ is appended: Size_L2 gives PR_Size_L2@, which parses back to Size_L2 with no
				// index.
				if (ret.Length > len && ret.Substring(ret.Length - len).StartsWith(IndexSuffix) && ret.Contains(IndexSuffix))
					return ret + SuffixDeMaskingSuffix;
			}
			else
				ret = $"{PropertyPrefix}{name}{IndexSuffix}{index.ToString()}";
			
			ret = CleanColumnName(ret);

			return ret;
		}

		protected string CleanColumnName(string columnName)
		{
			// Each character that is not a letter, digit or underscore becomes a space; after
			// trimming, the remaining spaces become underscores, so Net-Price! turns into
			// Net_Price.
			var invalidChars = columnName.Where<char>(c => !(Char.IsLetterOrDigit(c) || c == '_')).Distinct<char>();

			foreach (var invalidChar in invalidChars)
				columnName = columnName.Replace(invalidChar.ToString(), " ");

			columnName = columnName.Trim();
			columnName = columnName.Replace(" ", "_");

			return columnName;
		}

		public virtual bool IsValidPropertyColumnName(string columnName, out string propertyName, out int index)
		{
			propertyName = "";
			index = NO_INDEX;

			try
			{
				if (!columnName.Equals(this.IDName) && columnName.StartsWith(PropertyPrefix))
				{
					var offset = PropertyPrefix.Length;
					propertyName = columnName.Substring(offset, columnName.Length - offset);

					if (propertyName.Length > 0)
					{
						if (propertyName.EndsWith(SuffixDeMaskingSuffix))
						{
							// A trailing @ marks a masked name: it is dropped and the name comes
							// back without an index.
							propertyName = propertyName.Replace(SuffixDeMaskingSuffix, "");
							return true;
						}
						else if (propertyName.Contains(IndexSuffix) 
							&& this.IndexSuffixRegex().IsMatch(propertyName))
						{
							// Only the last character is read as the index, and the three suffix
							// characters are cut off, so Size_L2 yields Size and 2; a bare _L2
							// leaves an empty name and fails.
							if (int.TryParse(propertyName.Substring(propertyName.Length - 1, 1), out index))
							{
								int remove = IndexSuffix.Length + 1;
								propertyName = propertyName.Substring(0, propertyName.Length - remove);
							}
							else
								index = NO_INDEX;

							return (propertyName.Length > 0);
						}
						else
							return true;
					}
				}
			}
			catch (Exception e)
			{
				// Any exception, such as one from a null column name, is logged and the method
				// reports false.
				CYVIVEXKernel.LogException((int)DataExceptionSubFlags.COLUMN_NAME_TOKENIZATION, this, e);				
			}

			return false;
		}
	}
}
