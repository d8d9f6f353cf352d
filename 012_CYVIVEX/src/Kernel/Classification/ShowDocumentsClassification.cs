/*
 * Declares the show-documents presentation classification with only a fixed GUID and coded texts.
 * It defines no meta properties and has no parent override.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class ShowDocumentsClassification : SystemClassification
    {
        public static Guid GUID = new Guid("3201EA50-88A8-4CB7-B3D7-2C9A1646167A");

        public ShowDocumentsClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_SHOWDOCUMENTS";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Show Documents classification object";

        }
    }
}
