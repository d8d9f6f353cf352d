/*
 * Declares the hierarchy filterable presentation classification. It carries only a fixed GUID and
 * its coded name, namespace and description, and defines no meta properties.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class HierarchyFilterableClassification : SystemClassification
    {
        public static Guid GUID = new Guid("FFFF063B-BB37-4481-BFC3-5E6F748EE001");

        public HierarchyFilterableClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_HIERARCHY_FILTERABLE";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Hierarchy filterable object";
        }
    }
}
