/*
 * Declares an interface for objects that carry a UID, a version number and a deleted flag, plus
 * two service enums. One enum lists error codes and the other the known service interface
 * versions. In the error codes, each primary nonzero code is its own single bit, and the names
 * after the primaries are aliases that add no new values.
 */
using System;

namespace CYVIVEX.Kernel.Interfaces
{
    /// <summary>
    /// Indentifies objects that have a UID
    /// </summary>
    public interface IUniqueIdentifiable
    {
        /// <summary>
        /// unique identifier
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// The version number
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Checks to see whether the object has been deleted
        /// </summary>
        bool IsDeleted { get; }
    }
}

namespace CYVIVEX.Service
{
    /// <summary>
    /// Primary codes run from 0 to 0x4000000 in doubling steps, so no two of them share a bit; 0x10
    /// follows 8, for example.
    /// </summary>
    public enum BroadcastErrorCodes
    {
        noError = 0,
        unknownError = 1,
        ContextNotFound = 2,
        ContentNotFound = 4,
        ScopeNotFound = 8,
        SerializationFailed = 0x10,
        ApplicationNotFound = 0x20,
        NoContentAvailable = 0x40,
        DeserializationFailed = 0x80,
        NotAllowedError = 0x100,
        DatabaseError = 0x200,
        ContextViewError = 0x400,
        InvalidDeviceID = 0x800,
        FormatError = 0x1000,
        InstancingError = 0x2000,
        RelationError = 0x4000,
        MetaClassNotFoundError = 0x8000,
        UnauthorizedAccess = 0x10000,
        DeviceInActive = 0x20000,
        SessionCreationError = 0x40000,
        UpdateFailure = 0x80000,
        UnknownProperty = 0x100000,
        InternalException = 0x200000,
        InternalError = 0x400000,
        InternalCustomizingError = 0x800000,
        NullReference = 0x1000000,
        UserMessage = 0x2000000,
        USER_NOT_FOUND = 0x4000000,

        // Names the web service uses for the codes above.
        OK = noError,
        /// <summary>
        /// Aliases share values with primaries, so calling ToString on such a value may return any
        /// of the equal names rather than the primary one.
        /// </summary>
        SYSTEM_OK = noError,
        ApplicationContext_NotFound = ApplicationNotFound,
        Context_NotFound = ContextNotFound,
        ContentObjectNotFound = ContentNotFound,
        /// <summary>
        /// ContentNotFound now has three names: ContentObjectNotFound, InvalidUID and itself.
        /// UnauthorizedAccess likewise has InvalidToken and WRONG_TOKEN, and parsing any of these
        /// names yields the same value.
        /// </summary>
        InvalidUID = ContentNotFound,
        InvalidContext = NoContentAvailable,
        ParserFailure = FormatError,
        InsertFailure = RelationError,
        ObjectCreationFailed = InstancingError,
        MetaClassNotFound = MetaClassNotFoundError,
        NoView = ContextViewError,
        InvalidDeviceId = InvalidDeviceID,
        DeviceNotActiveError = DeviceInActive,
        SessionGenerationError = SessionCreationError,
        InvalidToken = UnauthorizedAccess,
        WRONG_TOKEN = UnauthorizedAccess,
        Exception = InternalException,
        EXCEPTION_THROWN = InternalException,
        ServiceInitializationFailed = InternalCustomizingError
    }

    /// <summary>
    /// Known versions of the service interfaces
    /// </summary>
    [Serializable]
    public enum ServiceVersions
    {
        /// <summary>
        /// Unknown is 0, so a ServiceVersions field left at its default reads as Unknown.
        /// </summary>
        Unknown = 0,
        V210 = 210,
        V211 = 211,
        V212 = 212,
        V213 = 213,
        V240 = 240,
        V243 = 243,
        V244 = 244,
        V250 = 250,
        V252 = 252,
        V260 = 260,
        V262 = 262,
        V263 = 263,
        /// <summary>
        /// Values grow with the version, so versions compare numerically; for example, V362 (362)
        /// is greater than V263 (263).
        /// </summary>
        V362 = 362,
        V450 = 450,
        V470 = 470,
        V480 = 480,

        // Names the web service uses for the versions above.
        Minimum = V210,
        /// <summary>
        /// Minimum and these V0-prefixed names are aliases. Minimum equals V210, the lowest nonzero
        /// value.
        /// </summary>
        V0213 = V213,
        V0240 = V240,
        V0243 = V243,
        V0244 = V244,
        V0250 = V250,
        V0260 = V260
    }
}
