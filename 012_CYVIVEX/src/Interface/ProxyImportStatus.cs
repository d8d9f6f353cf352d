/*
 * Import states of a proxy; NULL aliases Undefined at -1, ProxyUpdated follows at 0, and Error is
 * 10.
 */
namespace CYVIVEX.Interface
{
	public enum ProxyImportStatus
	{
		Undefined = -1,
		NULL = Undefined,

		ProxyUpdated,
		QueuedForImport,
		Handshaking,
		Conflict,
		QueuedForDispatching = 4,
        QueuedForReadFromExternal = 5,

		Error = 10
	}
}
