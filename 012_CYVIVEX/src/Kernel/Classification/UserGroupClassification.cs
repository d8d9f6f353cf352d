/*
 * Defines the user group classification, declaring one meta property named ADMINRIGHTS with a
 * fixed UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class UserGroupClassification : SystemClassification
    {
        public UserGroupClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_USERGROUP";
            CodedNamespace   = "System.Classification.User";
            CodedDescription = "UserGroup classification object";

            // The admin property is the only one passed to DefineMetaProperties. The class keeps
            // the base Inheritance.
            DefineMetaProperties(new List<Guid> { ADMINPROPERTY_UID });
        }

        public static Guid GUID = new Guid("097C2457-F8D0-43B9-8839-790971BC837D");
        
        public static string ADMINPROPERTY_NAME = "ADMINRIGHTS";        
        public static readonly Guid ADMINPROPERTY_UID = Guid.Parse("822bbe11-0235-43ab-af9b-fb54a6394092");
    }
}
