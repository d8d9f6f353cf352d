/*
 * Detects cycles in an inheritance chain by following Inheritance links upward from a starting
 * node and recording visited nodes in an instance HashSet. The set is never cleared, so nodes
 * visited by one call stay visited for later calls on the same instance.
 */
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Utility.Inheritance
{
    public class InheritanceValidator<TLeaf, TParent> where TLeaf : BaseClass where TParent : BaseClass
    {
        HashSet<BaseClass> alreadyVisited = new HashSet<BaseClass>();

        /// <summary>
        /// Example: leaf A with toParent B, where B inherits from A. A is recorded, B differs from
        /// A, and B's parent A is already recorded, so the result is false.
        /// </summary>
        protected internal bool IsInheritanceHierarchyValid(TLeaf newLeaf, IInherit<TParent> toParent)
        {
            if (newLeaf != null && !alreadyVisited.Contains(newLeaf))
            {
                alreadyVisited.Add(newLeaf);
            }
            if (toParent == null)
            {
                return true;
            }
            if (newLeaf == toParent)
            {
                return false;
            }
            bool returnValue = true;
            if (toParent.Inheritance != null)
            {
                if (alreadyVisited.Contains(toParent.Inheritance))
                {
                    returnValue = false;
                }
                else
                {
                    alreadyVisited.Add(toParent.Inheritance);
                    returnValue = IsInheritanceHierarchyValid(newLeaf, (IInherit<TParent>)toParent.Inheritance);
                }
            }
            return returnValue;
        }

        protected internal bool IsInheritanceHierarchyValid(IInherit<TParent> rootNode)
        {
            return IsInheritanceHierarchyValid(null, rootNode);
        }
    }
}
