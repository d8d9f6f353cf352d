/*
 * Marks content as inventory by identity alone. It overrides only ClassificationUID, which returns
 * its fixed GUID, and adds no property names or accessors of its own.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class InventoryClassification : BaseClassification, IInventoryClassification
    {
        /// <summary>
        ///     Uniquely identifies this class.
        /// </summary>
        public static Guid GUID = new Guid("B9E3CD22-E3A8-4146-907D-E0D6EED56572");

        #region IInventoryClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        #endregion
    }
}
