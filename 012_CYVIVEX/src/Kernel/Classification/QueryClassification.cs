/*
 * Defines the base query classification, which declares no meta properties. The free-text, ID
 * marker, lazy-loading, OCR, RFID scan and offline query classifications name its GUID as their
 * parent.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class QueryClassification : SystemClassification
    {
        public QueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_QUERY";
            CodedNamespace   = "System.Classification.Query";   
            CodedDescription = "Query classification object";
        }
        public static Guid GUID = new Guid("BA732E84-58C6-4859-A8D0-97770D7DB8A9");
    }
}
