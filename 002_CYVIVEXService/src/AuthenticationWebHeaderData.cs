/*
 * Reads the login name and password sign-in headers on top of the common device headers, for use
 * by WebAuthenticationProcessor.
 */
using System.Net;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Service
{
    internal class AuthenticationWebHeaderData : BaseAuthenticationWebHeaderData
    {
        public string LoginName { get; set; }
        public string Password { get; set; }

        public AuthenticationWebHeaderData() : base(null) { }
        public AuthenticationWebHeaderData(WebHeaderCollection headers) : base(headers) { }

        /// <summary>
        /// Any exception thrown while reading the headers is logged and turned into false with a
        /// null instance; null headers still succeed, with every property left unset.
        /// </summary>
        public static bool TryInitializeInstance(WebHeaderCollection headers, out AuthenticationWebHeaderData authData)
        {
            authData = null;

            try
            {
                authData = new AuthenticationWebHeaderData(headers);
                return true;
            }
            catch (System.Exception e)
            {
                CYVIVEXKernel.LogException((int)MSGS.MSG_GENERAL_EXCEPTION, null, e);
            }

            return false;
        }

        protected override void Intialize(WebHeaderCollection headers)
        {
            base.Intialize(headers);
            LoginName = headers["loginName"];
            Password = headers["password"];
        }
    }
}
