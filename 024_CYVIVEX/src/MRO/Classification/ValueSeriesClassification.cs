/*
 * Exposes a single VALUE_SERIES string property on content and reads it through a try-style
 * accessor.
 */
using System.Collections.Generic;
using System;
using CYVIVEX.Abstract.Content;


namespace CYVIVEX.MRO.Classification
{
	internal class ValueSeriesClassification : CYVIVEX.Kernel.Classification.BaseClassification, IValueSeriesClassification
	{

		private const string SERIES_PROPERTY_NAME = "VALUE_SERIES";

		public static Guid GUID = new Guid("4a9f14b6-0089-4d22-a85e-826a616a28ef");

		#region " Implementation of IValueSeriesClassification "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

		protected override IEnumerable<string> PropertyNames
		{
			get { return new List<string>(new string[] { SERIES_PROPERTY_NAME }); }
		}

		/// <summary>
		/// Returns false for an empty or null series even when the property exists; in that case
		/// values still holds the stored null or empty string.
		/// </summary>
		public bool TryGetValues(IContent content, out string values)
		{
			values = null;

			Property<string> seriesProperty;
			if (TryGetProperty(content, SERIES_PROPERTY_NAME, out seriesProperty))
			{
				values = seriesProperty.Value;
				return (!String.IsNullOrEmpty(values));
			}
			return false;
		}

		#endregion

	}
}
