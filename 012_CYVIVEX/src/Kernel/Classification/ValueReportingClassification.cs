/*
 * Defines the value reporting classification in the task namespace. It is a child of the
 * measurement task classification and declares no meta properties of its own.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class ValueReportingClassification : SystemClassification
    {        
        public ValueReportingClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_VALUEREPORTING";
            CodedNamespace   = "System.Classification.Task";   
            CodedDescription = "Value reporting classification object";

            InitUidAndEnvironment(GUID, environment);
        }
        public static Guid GUID = new Guid("E3C44754-BB38-42D4-BC7D-2BF878C39388");

        /// <summary>
        /// Resolved on each read through the data factory by MeasurementTaskClassification.GUID.
        /// Assignment throws NotSupportedException.
        /// </summary>
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(MeasurementTaskClassification.GUID); set => throw new NotSupportedException(); }        
    }
}
