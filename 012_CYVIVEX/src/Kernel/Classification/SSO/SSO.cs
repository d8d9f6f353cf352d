using System;
namespace CYVIVEX.Kernel.Classification.SSO
{
    /// <summary>
    /// Each value is double the one before it, so 0xA is 10 and 0x14 is 20.
    /// </summary>
    [Flags]
    public enum IOOperation
    {
        READ = 0xA,
        WRITE = 0x14,
        CREATE = 0x28,
        UPLOAD_FILE = 0x50,

        // The web service's names for the operations above.
        DeltaQuery = READ,
        UpdateContent = WRITE,
        CreateContent = CREATE,
        UploadFile = UPLOAD_FILE
    }

    /// <summary>
    /// Same doubling as IOOperation: 0xA, 0x14, 0x28, up to 0x140, which is 320.
    /// </summary>
    [Flags()]
    public enum SyncOperation
    {
        UPDATE = 0xA,
        UPDATE_CHILDREN = 0x14,
        UPDATE_BRANCH = 0x28,
        CREATE = 0x50,
        COMMIT = 0xA0,
        UPLOAD_FILE = 0x140
    }

}
