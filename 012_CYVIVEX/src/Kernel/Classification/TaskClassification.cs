/*
 * Defines the base task classification, which has no meta properties.
 * MeasurementTaskClassification names its GUID as its parent.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class TaskClassification : SystemClassification
    {
        public TaskClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_TASK";
            CodedNamespace   = "System.Classification.Task";   
            CodedDescription = "Task classification object";
        }
        public static Guid GUID = new Guid("182B808D-1095-4965-B00A-0F4437CC6379");
    }
}
