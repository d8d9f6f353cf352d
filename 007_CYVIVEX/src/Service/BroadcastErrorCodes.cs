/*
 * Broadcast error codes; each nonzero code is a distinct power of two from 1 to 262144, so codes
 * occupy separate bits.
 */
namespace CYVIVEX.Service
{
    public enum BroadcastErrorCodes
    {
        /// <summary>
        /// noError is 0, the value an unset field of this enum holds.
        /// </summary>
        noError = 0,
        unknownError = 1,
        ContextNotFound = 2,
        ContentNotFound = 4,
        ScopeNotFound = 8,
        SerializationFailed = 16,
        ApplicationNotFound = 32,
        NoContentAvailable = 64,
        DeserializationFailed = 128,
        NotAllowedError = 256,
        DatabaseError = 512,
        ContextViewError = 1024,
        InvalidDeviceID = 2048,
        FormatError = 4096,
        InstancingError = 8192,
        RelationError = 16384,
        MetaClassNotFoundError = 32768,
        UnauthorizedAccess = 65536,
        DeviceInActive = 131072,
        SessionCreationError = 262144
    }
}
