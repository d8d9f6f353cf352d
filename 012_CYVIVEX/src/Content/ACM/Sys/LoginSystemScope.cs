/*
 * Defines the fixed system scope for logins. It targets the login meta class, has a constant UID,
 * exposes only the login-name meta property as its base property set, and reports the login
 * classification as its one implemented interface.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Content.ACM.Sys
{
    class LoginSystemScope : SystemMetaClassScope
    {
        public static Guid SYSTEM_UID = new Guid("6C418471-5AA7-4662-8386-688B6541DA43");
        public LoginSystemScope(CYVIVEXEnvironment environment)
        {
            // The environment is set here because SystemTargetMetaClass and the classification
            // both read it.
            this.SetEnvironment(environment);
        }
        protected override Guid SystemUID { get { return SYSTEM_UID; } }

        /// <summary>
        /// Only forwards to the base static method; the `new` modifier hides the inherited static
        /// member.
        /// </summary>
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return SystemMetaClassScope.SystemMetaClass(environment);
        }

        protected override MetaClass SystemTargetMetaClass
        {
            get { return Login.SystemMetaClass(Environment); }
        }

        protected internal override CYVIVEXClassList<MetaProperty> EvaluateBaseMetaPropertyCollection()
        {
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            if (SystemTargetMetaClass != null)
            {
                // The collection stays empty when the login meta class or its login-name property
                // cannot be found.
                MetaProperty logonName = SystemTargetMetaClass.GetMetaProperty(LoginClassification.LOGINNAME_NAME);
                if (logonName != null) properties.Add(logonName);
            }
            return properties;
        }

        protected override List<MetaClass> ImplementedClassificatoinInterfaces()
        {
            // A new classification instance is built on every call.
            return new List<MetaClass>() { new LoginClassification(Environment) };
        }
    }
}
