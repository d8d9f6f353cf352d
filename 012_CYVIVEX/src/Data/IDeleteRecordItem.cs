/*
 * An update record item for a deletion, flagged as shallow or not.
 */
namespace CYVIVEX.Data
{
    public interface IDeleteRecordItem : IUpdateRecordItem
    {        
        bool ShallowDelete { get; }        
    }

}
