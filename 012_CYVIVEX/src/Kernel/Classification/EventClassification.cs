/*
 * Declares the event classification with a fixed GUID and coded name, namespace and description.
 * It defines no meta properties and does not override Inheritance.
 */
using System;
using Serilog;

namespace CYVIVEX.Kernel.Classification
{
    public class EventClassification : SystemClassification
    {
        public static Guid GUID = new Guid("57A20365-48FD-475A-8CD4-27895F285311");

        public EventClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_EVENT";
            CodedNamespace = "System.Classification.Event";
            CodedDescription = "Event classification object";

        }
    }
}
