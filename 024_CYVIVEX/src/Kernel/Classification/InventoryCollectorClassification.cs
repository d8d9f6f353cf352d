/*
 * A collectable classification set apart only by the GUID that ClassificationUID returns; it adds
 * no property names or accessors.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    internal class InventoryCollectorClassification : CollectableClassification, IInventoryCollectorClassification
    {
        public static Guid GUID = new Guid("1408A644-29B5-4972-95B4-001910134DFF");

        #region IInventoryCollectorClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        #endregion
    }
}
