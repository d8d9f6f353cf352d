using System;

namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Codes are spaced by ten; Default is the same value as Write.
    /// </summary>
    public enum UserRights
    {
        NoRight = 0,
        Read = 10,
        Write = 20,
        Default = Write,
        // Names the classification part (017) uses.
        Invalid = NoRight,
        R = Read,
        Deprecated = Read,
        W = Write,
        ReadWrite = Write,
        // Name the WinX classification part (024) uses.
        ReadOnly = Read,
        // Name the data provider's (009) paste check uses; the client knows read and write only.
        Execute = Write
    }

    public static class UserRightsUtil
    {
        /// <summary>
        /// Null, or any code that is not a defined value such as 15, gives null rather than a cast
        /// to an unnamed value.
        /// </summary>
        public static UserRights? From(int? code)
        {
            if (!code.HasValue || !Enum.IsDefined(typeof(UserRights), (int)code))
                return default(UserRights?);

            return (UserRights)code.Value;
        }
    }
}
