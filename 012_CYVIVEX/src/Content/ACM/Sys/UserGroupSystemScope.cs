/*
 * Defines the fixed system scope for user groups, built like the login scope. It targets the user
 * group meta class, uses a constant UID, exposes only the admin meta property and declares the
 * user group classification. A static helper tells whether a content object's meta class
 * implements that classification.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Content.ACM.Sys
{
    class UserGroupSystemScope : SystemMetaClassScope
    {
        public static Guid SYSTEM_UID = new Guid("E3EA1E6E-024A-45A2-9C97-CA62FE28C727");
        public UserGroupSystemScope(CYVIVEXEnvironment environment)
        {
            this.SetEnvironment(environment);
        }
        protected override Guid SystemUID { get { return SYSTEM_UID; } }

        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return SystemMetaClassScope.SystemMetaClass(environment);
        }

        protected override MetaClass SystemTargetMetaClass
        {
            get { return UserGroup.SystemMetaClass(Environment); }
        }

        protected internal override CYVIVEXClassList<MetaProperty> EvaluateBaseMetaPropertyCollection()
        {
            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
            if (SystemTargetMetaClass != null)
            {
                // The collection stays empty when the meta class or its admin property cannot be
                // found.
                MetaProperty adminProperty = SystemTargetMetaClass.GetMetaProperty(UserGroupClassification.ADMINPROPERTY_NAME);
                if (adminProperty != null) properties.Add(adminProperty);
            }
            return properties;
        }

        protected override List<MetaClass> ImplementedClassificatoinInterfaces()
        {
            // As in the login scope, a new classification instance is created on each call, so
            // ImplementsInterface compares against a fresh object.
            return new List<MetaClass>() { new UserGroupClassification(Environment) };
        }

        /// <summary>
        /// Looks up the content's meta class by its MetaClassID through the data factory and asks
        /// whether it implements a new user group classification. Null arguments, an unknown meta
        /// class or any exception give false.
        /// </summary>
        internal static bool IsUserGroupContentObject(CYVIVEXEnvironment environment, IACMCyvivexContent content)
        {
            if (environment != null && content != null)
            {
                try
                {
                    MetaClass mClass = environment.CYVIVEXDataFactory().MetaClass(content.MetaClassID);
                    if (mClass != null)
                    {
                        return mClass.ImplementsInterface(new UserGroupClassification(environment));
                    }
                }
                catch (Exception) { }
            }
            return false;
        }
    }
}
