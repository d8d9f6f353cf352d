/*
 * Default validator for Login objects, checking a given password against the login's PASSWORD
 * system property.
 */
using System;
using CYVIVEX.Injection;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.SystemRule;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// CYVIVEX Standard Validator, gueltig fuer alle Logins die Klasse CYVIVEX.Kernel.Login erben
    /// </summary>
    internal class DefaultLoginValidator : CyvivexLoginValidator<Login>
    {
        public DefaultLoginValidator(Login login) : base(login)
        {
            if (CyvivexLogin == null)
            {
                throw new ArgumentException("Login must be CYVIVEX.Kernel.Login");
            }
        }

        public override bool ValidatePassword(string password)
        {
            BaseProperty oPwdProp;
            // Fails when the property can't be found or isn't an EncryptedTextProperty.
            if (CyvivexLogin.TryGetSystemProperty(SystemStrings.PASSWORD, out oPwdProp))
            {
                if (oPwdProp is EncryptedTextProperty)
                {
                    // if empty, validate
                    if (oPwdProp.IsNull() || ((EncryptedTextProperty)oPwdProp).Value == "")
                    {
                        return true;
                    }

                    // The comparison is left to EncryptedTextProperty.ValueEquals, which receives
                    // the password exactly as entered.
                    return ((EncryptedTextProperty)oPwdProp).ValueEquals(password);
                }
            }
            return false;
        }
    }
}
