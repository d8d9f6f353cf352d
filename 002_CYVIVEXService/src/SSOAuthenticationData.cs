/*
 * Carries a single sign-on token header together with the common device headers.
 */
using System.Net;

namespace CYVIVEX.Service
{
    internal class SSOAuthenticationData : BaseAuthenticationWebHeaderData
    {
        public string Token { get; set; }

        public SSOAuthenticationData(WebHeaderCollection headers) : base(headers) { }

        /// <summary>
        /// An instance is made only when the ssoToken header is present and non-empty, so a
        /// returned instance always has Token set.
        /// </summary>
        public static bool TryInitializeInstance(WebHeaderCollection headers, out SSOAuthenticationData authData)
        {
            authData = null;

            if (headers != null && !string.IsNullOrEmpty(headers.Get("ssoToken")))
                authData = new SSOAuthenticationData(headers);

            return authData != null;
        }

        protected override void Intialize(WebHeaderCollection headers)
        {
            base.Intialize(headers);

            string token = headers.Get("ssoToken");
            if (!string.IsNullOrEmpty(token))
                Token = token;
        }
    }
}
