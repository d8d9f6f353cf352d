/*
 * Declares an autonomous system classification for external entities under a fixed UID. It carries
 * a single autonomous property, the external authorization token, identified by a const name and a
 * readonly UID. Its SetAdditionalInformation override does nothing.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification.SSO
{
    public class ExternalEntityClassification : AutonomousClassification
    {
        public static readonly Guid UID = Guid.Parse("4b9fcdbc-3281-4f79-a20a-260ef8287c1d");
        public const string EXTERNAL_AUTHORIZATION_TOKEN_PROPERTY_NAME = "MP_EXTAUTHTOKEN";
        public static readonly Guid EXTERNAL_AUTHORIZATION_TOKEN_PROPERTY_UID = Guid.Parse("5e01dcb1-7e11-4b0d-83fc-3f8f589dc6b6");
        /// <summary>
        /// Leaves content, context and session untouched for every argument combination, including
        /// avoidRecursion.
        /// </summary>
        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            //Bis jetzt gibt es nichts worum man sich kümmern müsste
            //Wenn die Klasse an sich verwendet wird, brauch ss keine zusätzlichen metakollegen
        }


        public ExternalEntityClassification(CYVIVEXEnvironment environment) : base(UID, environment)
        {
            CodedName = "SYSCLS_EXTERNALENTITY";
            CodedNamespace = "System.Classification.SSO";
            CodedDescription = "External entity classification object";
            // The token property is listed in AutonomousPropertyIDs instead of being passed to
            // DefineMetaProperties.
            AutonomousPropertyIDs = new List<Guid>()
            {
                EXTERNAL_AUTHORIZATION_TOKEN_PROPERTY_UID
            };
        }
    }
}
