/*
 * Defines the inventory classification, which adds only its fixed GUID and is extended by the OCR
 * inventory classification.
 */
using System;
namespace CYVIVEX.Kernel.Classification
{
	public class InventoryClassification : BaseClassification, IInventoryClassification
	{
		public static Guid GUID = new Guid("B9E3CD22-E3A8-4146-907D-E0D6EED56572");
		public override Guid ClassificationUID { get { return GUID; } }

		public InventoryClassification(string sessionId)
			: base(sessionId)
		{
		}
	}
}
