/*
 * Declares the hierarchy filterable folder classification with a fixed GUID and coded texts. It
 * defines no meta properties and does not name HierarchyFilterableClassification as its parent.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class HierarchyFilterableFolderClassification : SystemClassification
    {
        public static Guid GUID = new Guid("FFFF0917-017E-43A5-8520-4A869BA0DB3F");

        public HierarchyFilterableFolderClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_HIERARCHY_FILTERABLE_FOLDER";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Hierarchy filterable folder object";
        }
    }
}
