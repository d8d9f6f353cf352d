/*
 * Pairs a login outcome type with the authentication result that came with it.
 */
using System;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Library.Enum
{
    public class LoginResult
    {
        public LoginResultType Type { get; set; }

        public AuthenticationResult AuthenticationResult { get; set; }
    }
}
