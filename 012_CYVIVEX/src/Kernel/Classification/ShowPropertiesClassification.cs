/*
 * Declares the show-properties presentation classification with only a fixed GUID and coded texts.
 * It defines no meta properties and has no parent override.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class ShowPropertiesClassification : SystemClassification
    {
        public static Guid GUID = new Guid("F47ABD78-2EFF-493E-8D00-9A99D4F745A7");

        public ShowPropertiesClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_SHOWPROPERTIES";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Show Properties classification object";

        }
    }
}
