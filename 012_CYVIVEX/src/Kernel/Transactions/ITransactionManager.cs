/*
 * Registers items for update, singly or listed, with optional update information and a returned
 * class list; UpdateAllowed and ExecuteUpdate return bools.
 */
namespace CYVIVEX.Kernel.Transactions
{
    public interface ITransactionManager
    {
        CYVIVEXClassList<BaseClass> RegisterForUpdate(BaseClass newItem, IObjectUpdateInformation updateInformation = null);

        CYVIVEXClassList<BaseClass> RegisterForUpdate(CYVIVEXClassList<BaseClass> newItems, IObjectUpdateInformation updateInformation = null);

        bool UpdateAllowed();

        bool ExecuteUpdate();
    }
}
