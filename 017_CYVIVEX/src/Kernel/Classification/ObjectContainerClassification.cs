using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Legt fest, dass ein Content der Treestruktur hinzugefügt werden kann
    /// </summary>
    public class ObjectContainerClassification : BaseClassification, IObjectContainerClassification
    {
        /// <summary>
        /// Content carrying this classification may be added to the tree structure.
        /// </summary>
        public static readonly Guid GUID = new Guid("8A44BD53-78F2-4D84-9D47-C3BD4C005553");

        public ObjectContainerClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }
    }
}
