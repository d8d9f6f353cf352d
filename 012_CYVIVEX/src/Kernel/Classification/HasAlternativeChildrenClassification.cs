/*
 * Declares the presentation classification for objects with alternative children. It has only a
 * fixed GUID and coded texts, with no meta properties and no Inheritance override.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class HasAlternativeChildrenClassification : SystemClassification
    {
        public static Guid GUID = new Guid("35BF98B8-8C54-4876-B2A4-1F852793A54C");

        public HasAlternativeChildrenClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_HAS_ALTERNATIVE_CHILDREN";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Has alternative children classification object";
        }
    }
}
