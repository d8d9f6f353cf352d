/*
 * Declares the preload-children presentation classification. It carries only a fixed GUID and its
 * coded name, namespace and description, with no meta properties.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class PreloadChildrenClassification : SystemClassification
    {
        public static Guid GUID = new Guid("D552577B-CD1A-4479-A9BD-040DFDA8C9BE");

        public PreloadChildrenClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_PRELOAD_CHILDREN";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Preload child items classification object";
        }
    }
}
