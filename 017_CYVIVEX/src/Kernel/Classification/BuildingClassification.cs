/*
 * Defines a classification that keeps all POI group behaviour unchanged and differs only by
 * reporting its own fixed classification GUID.
 */
using System;
namespace CYVIVEX.Kernel.Classification
{
 public class BuildingClassification: POIGroupClassification, IBuildingClassification
 {
 public static Guid GUID = new Guid("222227B5-F002-4F0D-8571-B6BDBE5D6909");
 public override Guid ClassificationUID { get { return GUID; } }

	public BuildingClassification (string sessionId)
		: base(sessionId)
	{
	}
 }

}
