/*
 * Redlining for content: checks whether it is possible, registers items and checks registration,
 * then runs it with a document byte array and returns content.
 */
namespace CYVIVEX.Redlining
{
    public interface IRedLiningManager
    {
        bool IsRedliningPossible(CYVIVEX.Library.Interfaces.IWinXContent content);

        bool RegisterItem(CYVIVEX.Library.Interfaces.IWinXContent content);

        bool ItemRegistered(CYVIVEX.Library.Interfaces.IWinXContent content);

        CYVIVEX.Library.Interfaces.IWinXContent ExecuteRedlining(CYVIVEX.Library.Interfaces.IWinXContent content, byte[] document);
    }
}
