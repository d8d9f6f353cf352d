/*
 * Describes an update record that changes an object's type. The statement type is fixed to Update,
 * and the prior MetaClass is required: passing null makes the constructor throw
 * ArgumentNullException.
 */
using System;

namespace CYVIVEX.Kernel
{
    public class BaseClassUpdateTypeRecordItem : BaseClassUpdateRecordItem, CYVIVEX.Data.IUpdateTypeRecordItem, CYVIVEX.Data.IUpdateRecordItem
    {
        public MetaClass PriorType { get; private set; }

        public bool ShallowDelete { get; private set; }

        public BaseClassUpdateTypeRecordItem(BaseClass dataObject, MetaClass priorType)
            : base(dataObject, System.Data.StatementType.Update)
        {
            if (priorType == null) { throw new ArgumentNullException("PriorType must bot be null"); }

            PriorType = priorType;
        }
    }
}
