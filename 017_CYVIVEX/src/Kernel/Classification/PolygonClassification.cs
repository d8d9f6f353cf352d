/*
 * Extends geography classification with a fill color and fill transparency for polygon content.
 * Both are read as nullable ints through the base TryGetValue and are preloaded ahead of the line
 * properties.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
	public class PolygonClassification : GeographyClassification, IPolygonClassification
	{
		private static readonly Guid GUID = new Guid("9DFEB372-CF71-42F8-9552-0DAF7DE021F3");
		public const string FILL_COLOR_PROPERTY_NAME = "FILLCOLOR";
		public const string FILL_TRANSPARENCY_PROPERTY_NAME = "TRANSPARENCY";
		public override Guid ClassificationUID { get { return GUID; } }

		protected override IEnumerable<string> PropertiesToPreload
		{
			get
			{
				List<string> preloadProperties = new List<string>();
				preloadProperties.Add(FILL_COLOR_PROPERTY_NAME);
				preloadProperties.Add(FILL_TRANSPARENCY_PROPERTY_NAME);

				// Fill names come first, then the five geography names, giving seven properties to
				// preload.
				preloadProperties.AddRange(base.PropertiesToPreload);

				return preloadProperties;
			}
		}

		public PolygonClassification(string sessionId)
			: base(sessionId)
		{
		}

		public bool TryGetFillColor(IContent content, out int? fillColor)
		{
			return base.TryGetValue<int?>(content, FILL_COLOR_PROPERTY_NAME, out fillColor);
		}


		public bool TryGetFillTransparency(IContent content, out int? fillTransparency)
		{
			// FILL_TRANSPARENCY_PROPERTY_NAME maps to the stored key TRANSPARENCY, so stored data
			// must use that exact name.
			return base.TryGetValue<int?>(content, FILL_TRANSPARENCY_PROPERTY_NAME, out fillTransparency);
		}
	}
}
