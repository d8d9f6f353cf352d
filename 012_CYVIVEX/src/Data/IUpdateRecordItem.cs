/*
 * One pending database write: the object and the ADO.NET statement type to run for it.
 */
using System.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    public interface IUpdateRecordItem
    {
        BaseClass DataObject { get; }        
        StatementType DatabaseActionType { get; }
    }
}
