/*
 * Defines a collectable classification for inventory collectors that changes nothing in its base
 * except the fixed classification GUID it reports.
 */
using System;
namespace CYVIVEX.Kernel.Classification
{
 internal class InventoryCollectorClassification: CollectableClassification, IInventoryCollectorClassification
 {
 public static Guid GUID = new Guid("1408A644-29B5-4972-95B4-001910134DFF");
 public override Guid ClassificationUID { get { return GUID; } }

	public InventoryCollectorClassification (string sessionId)
		: base(sessionId)
	{
	}
 }

}
