/*
 * Declares the login classification in the System.Classification.User namespace. The constructor
 * registers one meta property, LOGINNAME_UID, after setting the coded texts.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class LoginClassification : SystemClassification
    {
        public static Guid GUID = new Guid("98F04541-B114-4F99-AC17-1EC0199EF9F6");

        /// <summary>
        /// Only the UID goes to DefineMetaProperties; this string is kept as the matching name.
        /// </summary>
        public static string LOGINNAME_NAME = "LOGINNAME";
        public static readonly Guid LOGINNAME_UID = Guid.Parse("33bd21e6-4687-43b3-b111-69d7a4efa898");

        public LoginClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_LOGIN";
            CodedNamespace = "System.Classification.User";
            CodedDescription = "Login classification object";
            
            DefineMetaProperties(new List<Guid> { LOGINNAME_UID });
        }
    }
}
