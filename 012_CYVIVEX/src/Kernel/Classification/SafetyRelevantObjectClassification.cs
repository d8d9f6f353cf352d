/*
 * Defines the safety relevant object classification under a fixed GUID with two meta properties,
 * instruction confirmed and number of safety documents, which the constructor registers by UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Definition of class for SafetyRelevantObjectClassification.
    /// </summary>
    public class SafetyRelevantObjectClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("A28CA629-4174-43DD-93F8-188E8395B616");

        /// <summary>
        /// Each name constant pairs with the UID that follows; the name strings are not used in
        /// this class.
        /// </summary>
        public static string CONFIRMED_PROPERTY_NAME = "SAFETYINSTRUCTIONCONFIRMED";
        public static readonly Guid CONFIRMED_PROPERTY_UID = Guid.Parse("d15b28c3-62ab-443b-a8d8-93ab463322ba");
        public static string NBR_OF_DOCUMENTS_PROPERTY_NAME = "NUMBEROFSAFETYDOCUMENTS";
        public static readonly Guid NBR_OF_DOCUMENTS_PROPERTY_UID = Guid.Parse("c40c599e-ad23-414d-81a1-133e138ed4fa");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public SafetyRelevantObjectClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // The coded namespace places this classification under content rather than document
            // classifications.
            CodedName = "SYSCLS_SAFETY_RELEVANT_OBJECT";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Safety relevant object classification object";

            // DefineMetaProperties receives only the two UIDs; no Inheritance override is
            // declared, so the parent is whatever the base class provides.
            DefineMetaProperties(new List<Guid>() { CONFIRMED_PROPERTY_UID, NBR_OF_DOCUMENTS_PROPERTY_UID });
        }
    }
}
