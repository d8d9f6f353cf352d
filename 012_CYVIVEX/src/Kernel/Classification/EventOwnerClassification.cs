/*
 * Declares the event owner classification, which shares the System.Classification.Event namespace
 * with EventClassification. Its constructor registers one meta property, EVENTSTATUS_PROPERTY_UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class EventOwnerClassification : SystemClassification
    {
        public static Guid GUID = new Guid("540C2037-1D4A-4122-9294-F9B9ADAF69BF");

        /// <summary>
        /// This is the name paired with EVENTSTATUS_PROPERTY_UID; only the UID goes to
        /// DefineMetaProperties.
        /// </summary>
        public static string EVENTSTATUS_PROPERTY_NAME = "EVENTSTATUS";
        public static readonly Guid EVENTSTATUS_PROPERTY_UID = Guid.Parse("3a81123b-3143-4444-ba23-78855d405522");

        public EventOwnerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_EVENTOWNER";
            CodedNamespace = "System.Classification.Event";
            CodedDescription = "Eventowner classification object";

            DefineMetaProperties(new List<Guid> { EVENTSTATUS_PROPERTY_UID });

        }
    }
}
