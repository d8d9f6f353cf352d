/*
 * Defines the measurement task classification, a child of the task classification. It declares two
 * meta properties, a current value and a previous value. ValueReportingClassification names this
 * class as its parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class MeasurementTaskClassification : SystemClassification
    {
        public MeasurementTaskClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_MEASUREMENTTASK";
            CodedNamespace   = "System.Classification.Task";   
            CodedDescription = "Measurement task classification object";

            // The current value comes first and the previous value second. Both UIDs are static
            // readonly fields declared below, and they are set before this constructor runs.
            DefineMetaProperties(new List<Guid>{VALUE_PROPERTY_UID, PREVVALUE_PROPERTY_UID });
        }
        public static Guid GUID = new Guid("341300DB-87E2-4669-A0FD-63604FA61B39");

        public static string VALUE_PROPERTY_NAME = "VALUE";
        public static readonly Guid VALUE_PROPERTY_UID = Guid.Parse("55edf404-2ca8-4fa2-a9d2-7aa74c38538e");
        
        public static string PREVVALUE_PROPERTY_NAME = "PREVIOUSVALUE";
        public static readonly Guid PREVVALUE_PROPERTY_UID = Guid.Parse("76cc028e-2b3b-4f0d-bb7c-b9112f36acfd");        

        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(TaskClassification.GUID); set => throw new NotSupportedException(); }
    }
}
