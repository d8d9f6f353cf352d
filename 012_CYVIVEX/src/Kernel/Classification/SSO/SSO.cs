using System;
namespace CYVIVEX.Kernel.Classification.SSO
{
    /// <summary>
    /// Each value is a bit of its own, double the one before it, so combined operations can be
    /// told apart and cleared one by one.
    /// </summary>
    [Flags]
    public enum IOOperation
    {
        READ = 0x1,
        WRITE = 0x2,
        CREATE = 0x4,
        UPLOAD_FILE = 0x8,

        // The web service's names for the operations above.
        DeltaQuery = READ,
        UpdateContent = WRITE,
        CreateContent = CREATE,
        UploadFile = UPLOAD_FILE
    }

    /// <summary>
    /// Same doubling as IOOperation: 0x1, 0x2, 0x4, up to 0x20, which is 32.
    /// </summary>
    [Flags()]
    public enum SyncOperation
    {
        UPDATE = 0x1,
        UPDATE_CHILDREN = 0x2,
        UPDATE_BRANCH = 0x4,
        CREATE = 0x8,
        COMMIT = 0x10,
        UPLOAD_FILE = 0x20
    }

}
