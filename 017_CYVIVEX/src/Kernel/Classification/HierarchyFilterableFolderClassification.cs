/*
 * Classifies folders that the hierarchy filter can act on. It adds only its own id and leaves
 * matching and the preload list to the base class.
 */
using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class HierarchyFilterableFolderClassification : BaseClassification, IHierarchyFilterableFolderClassification
    {
        public static Guid GUID = new Guid("FFFF0917-017E-43A5-8520-4A869BA0DB3F");

        public HierarchyFilterableFolderClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID => GUID;

        public override bool FullfilledBy(IWinXContent content)
        {
            return base.FullfilledBy(content);
        }
    }
}
