/*
 * Exposes a single integer KEY property on content and reads it through a try-style accessor.
 */
using System.Collections.Generic;
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.MRO.Classification
{
	internal class KeyValueClassification : CYVIVEX.Kernel.Classification.BaseClassification, IKeyValueClassification
	{

		private const string KEY_PROPERTY_NAME = "KEY";

		public static Guid GUID = new Guid("C09BC8B7-FBC2-4D1A-8502-4FC8EB284E5F ");

		#region " Implementation of IKeyValueClassification "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

		protected override IEnumerable<string> PropertyNames
		{
			get { return new List<string>(new string[] { KEY_PROPERTY_NAME }); }
		}

		/// <summary>
		/// Returns false with key set to -1 when the property cannot be read as an int? or holds no
		/// value; a stored -1 also returns true, so callers must go by the return value.
		/// </summary>
		public bool TryGetKey(IContent content, out int key)
		{
			key = -1;

            Property<int?> keyProperty;
            if (TryGetProperty(content, KEY_PROPERTY_NAME, out keyProperty))
			{
                if(keyProperty.Value.HasValue)
				{
                    key = keyProperty.Value.Value;
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
