/*
 * Pairs a data object with the database statement type to run for it. Both values are set by the
 * constructor and stay publicly settable afterwards.
 */
using System.Data;

namespace CYVIVEX.Kernel
{
    public class BaseClassUpdateRecordItem : CYVIVEX.Data.IUpdateRecordItem
    {
        public BaseClass DataObject { get; set; }

        public StatementType DatabaseActionType { get; set; }

        public BaseClassUpdateRecordItem(BaseClass dataObject, StatementType actionType)
        {
            DataObject = dataObject;
            DatabaseActionType = actionType;
        }
    }
}
