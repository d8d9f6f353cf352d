/*
 * Defines the OCR scan query classification, a child of the query classification. Its single meta
 * property is taken from ObjectWithOCRTextClassification, so OCR queries and OCR-text objects
 * share one property UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class OCRQueryClassification : SystemClassification
    {
        public OCRQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_OCRSCANQUERY";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "OCR scan query classification object";

            // Reading another class's static field runs that class's static initialization first,
            // so the UID is set here.
            DefineMetaProperties(new List<Guid> { ObjectWithOCRTextClassification.OCRTEXT_PROPERTY_UID });           
        }
        public static Guid GUID = new Guid("BCDEB63F-748E-4288-A208-67ACF1922B17");


        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
