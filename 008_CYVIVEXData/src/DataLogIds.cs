namespace CYVIVEX.Data
{
    // Log and assertion ids of the data layer, passed to CYVIVEXKernel.LogException/ThrowAssertion.
    // The kernel uses the 10000s; the data layer's own ids lie in the 5100s (the provider also logs
    // 5201 and 5219 directly).

    /// <summary>Exceptions of the SQL data provider.</summary>
    public enum CYVIVEXDataExceptionCode
    {
        DATAPROVIDER_CONNECTION_ESTABLISH_ERROR = 5101,
        DATAPROVIDER_ENVIRONMENT_CREATION_ERROR = 5102,
        DATAPROVIDER_EXECUTE_NON_QUERY_ERROR = 5103,
        DATAPROVIDER_EXECUTE_READER_ERROR = 5104,
        ENVIRONMENT_CYVIVEX_MODULE_NOT_INSTALLED = 5105
    }

    /// <summary>Assertions of the SQL data provider.</summary>
    public enum CYVIVEXDataAssertionCode
    {
        CONNECTION_ALREADY_OPEN = 5111,
        CONNECTION_ALREADY_CLOSED = 5112,
        CONNECTION_DATABASE_NULL = 5113,
        CONNECTION_IS_NOT_OPEN = 5114
    }

    /// <summary>Exceptions of the SQL statement building.</summary>
    public enum UBIKDBExceptionCode
    {
        SQL_QUERY_BUILDER_ERROR = 5121
    }

    /// <summary>Assertions of the SQL statement building.</summary>
    public enum UBIKDBAssertionCode
    {
        SQL_STATEMENT_IS_NOT_VALID = 5131
    }

    /// <summary>Exceptions and assertions of the classic database managers.</summary>
    public static class DataExceptionCodes
    {
        public const int SQLBuildInsertCommandsFailed = 5141;
        public const int SQLBuildUpdateCommandsFailed = 5142;
        public const int SQLBuildSelectCommandFailed = 5143;
        public const int SQLSelectStructIsInvalid = 5144;
        public const int SQLCreateDataViewCommandFailed = 5145;
        public const int SQLCreateViewCommandFailed = 5146;
        public const int SQLCreateDropViewCommandFailed = 5147;
        public const int SQLDatabaseCmdFailed = 5148;
        public const int SQLFetchingViewNamesFailed = 5149;
    }

    /// <summary>Exceptions and assertions of the table and column naming.</summary>
    public enum DataExceptionSubFlags
    {
        TABLE_NAME_IS_NULL = 5151,
        COLUMN_NAME_TOKENIZATION = 5152
    }

    /// <summary>The data layer as a whole, for naming errors.</summary>
    public enum EK
    {
        Data = 5160
    }

    /// <summary>Errors of the environment start.</summary>
    public enum Errors
    {
        UIProgramInitialization = 5170
    }

    /// <summary>Database operations such as deadlock retries.</summary>
    public enum LogIDs
    {
        DATABASE = 5180
    }

    /// <summary>Severity ids of failed prepared statements.</summary>
    public static class LogSeverity
    {
        public const int ERROR = 5190;
    }
}
