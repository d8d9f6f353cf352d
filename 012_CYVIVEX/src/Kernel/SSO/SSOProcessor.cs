/*
 * Base for single sign-on processors. It keeps the raw token and leaves validation, the assertions
 * and the login ID to subclasses.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.SSO
{
    public abstract class SSOProcessor : ISSOProcessor
    {
        protected string Token { get; private set; }

        public SSOProcessor(string token)
        {
            // A null or empty token throws ArgumentNullException.
            if(string.IsNullOrEmpty(token))
                throw new ArgumentNullException("Token must not be null or empty!");

            this.Token = token;
        }
        public abstract bool IsValid();
        public abstract Dictionary<String,object> Assertions();

        public abstract string GetLoginID();
    }


}
