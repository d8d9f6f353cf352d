/*
 * Base for validators bound to a specific login type T, exposing the validated login already cast
 * to T.
 */
using System;
using CYVIVEX.Injection;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Basisklasse fuer Login-Validator, die die Login Klasse typisieren
    /// </summary>
    /// <typeparam name="T">Login Typ</typeparam>
    internal abstract class CyvivexLoginValidator<T> : LoginValidator where T : ILogin
    {
        /// <summary>
        /// Returns default(T) when Login is null or isn't a T; the constructor turns that into an
        /// ArgumentException, so subclasses can rely on a non-null value.
        /// </summary>
        protected T CyvivexLogin
        {
            get
            {
                if (Login != null && Login is T)
                {
                    return (T)Login;
                }
                return default(T);
            }
        }

        public CyvivexLoginValidator(T login)
            : base(login)
        {
            if (CyvivexLogin == null)
            {
                throw new ArgumentException("Login must be CYVIVEX.Kernel.Login");
            }
        }
    }
}
