/*
 * Describes a record to be deleted. The statement type is fixed to Delete for the given object,
 * and the constructor records whether the delete is shallow.
 */
namespace CYVIVEX.Kernel
{
    public class BaseClassDeleteRecordItem : BaseClassUpdateRecordItem, CYVIVEX.Data.IDeleteRecordItem, CYVIVEX.Data.IUpdateRecordItem
    {
        public bool ShallowDelete { get; private set; }

        public BaseClassDeleteRecordItem(BaseClass dataObject, bool shallowDelete)
            : base(dataObject, System.Data.StatementType.Delete)
        {
            ShallowDelete = shallowDelete;
        }
    }
}
