/*
 * Provides typed getters for the line styling and shape of geographic content: color, width, line
 * type, point geometry and z-level. Each getter passes a fixed property name to the base
 * TryGetValue, and the same five names are listed for preloading. Line type is the only value
 * converted, from a stored int to the GeographyLineType enum.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V252;

namespace CYVIVEX.Kernel.Classification
{
 public class GeographyClassification : CollectableClassification, IGeographyClassification
 {
 public const string LINE_COLOR_PROPERTY_NAME = "LINECOLOR";
 public const string LINE_WIDTH_PROPERTY_NAME = "LINEWIDTH";
 public const string LINE_TYPE_PROPERTY_NAME = "LINETYPE";
 public const string POINTS_PROPERTY_NAME = "POINTS";
 public const string Z_LEVEL_PROPERTY_NAME = "Z_LEVEL";
 private static readonly Guid GUID = new Guid("BF5B109F-0799-42EE-A233-15D428F37406");
 public override Guid ClassificationUID { get { return GUID; } }

 /// <summary>
 /// Lists the five property names for preloading; PolygonClassification appends this list after its
 /// own fill names.
 /// </summary>
 protected override IEnumerable<string> PropertiesToPreload 
	{ 
		get
		{
			return new string[] { LINE_COLOR_PROPERTY_NAME, LINE_WIDTH_PROPERTY_NAME, LINE_TYPE_PROPERTY_NAME, POINTS_PROPERTY_NAME, Z_LEVEL_PROPERTY_NAME };
		}
	}

	public GeographyClassification (string sessionId)
		: base(sessionId)
	{
	}

	public bool TryGetLineColor(IContent content, out int? lineColor)
	{
		return base.TryGetValue<int?>(content, LINE_COLOR_PROPERTY_NAME, out lineColor);
	}
 

	public bool TryGetLineWidth(IContent content, out int? lineWidth)
	{
		return base.TryGetValue<int?>(content, LINE_WIDTH_PROPERTY_NAME, out lineWidth);
	}
 

	public bool TryGetLineType(IContent content, out GeographyLineType? lineType)
	{
		int? lineTypeInt;
		// A found property holding null is treated like a missing one, giving false with lineType
		// null, whereas the other getters here pass the TryGetValue result straight through.
		if (base.TryGetValue<int?>(content, LINE_TYPE_PROPERTY_NAME, out lineTypeInt) && lineTypeInt.HasValue)
		{
			lineType = (GeographyLineType)lineTypeInt.Value;
			// A stored int that matches no GeographyLineType member is replaced by Solid and still
			// returns true, so callers always get a defined enum value on success.
			if (!Enum.IsDefined(typeof(GeographyLineType), lineType))
			{
				lineType = GeographyLineType.Solid;
			}
			return true;
		}
		else
		{ 
			lineType = null;
			return false;
		}
	}
 

	public bool TryGetPoints(IContent content, out CYVIVEX.Service.DTO.V252.Geography points)
	{
		return base.TryGetValue<CYVIVEX.Service.DTO.V252.Geography>(content, POINTS_PROPERTY_NAME, out points);
	}
 

	public bool TryGetZLevel(IContent content, out int? zLevel)
	{
		return base.TryGetValue<int?>(content, Z_LEVEL_PROPERTY_NAME, out zLevel);
	}
 }
}
