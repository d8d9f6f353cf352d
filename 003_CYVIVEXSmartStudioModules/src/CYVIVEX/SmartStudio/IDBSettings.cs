/*
 * Declares the database settings contract: two connect string forms, runtime assembly names, and
 * editable auto-connect, record lifetime, language and autosave values.
 */
using CYVIVEX.Data.SQL_Server;
using CYVIVEX.Data;

namespace CYVIVEX.SmartStudio
{
    public interface IDBSettings : ISQLConnectStringSettings
    {
        string ConnectString { get; }
        string ConnectStringSecure { get; }

        string RuntimeAssembly { get; }
        string RuntimeUIAssembly { get; }

        bool AutoConnect { get; set; }
        int RecordLifeTime { get; set; }
        string Language { get; set; }
        int AutoSaveTime { get; set; }
    }
}
