using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel.Utility
{
    /// <summary>
    /// Represents a node within a tree structure
    /// </summary>
    /// <typeparam name="T">The type of the node</typeparam>
    public class Node<T>
    {
        /// <summary>
        /// Set the subject for this node
        /// </summary>
        /// <param name="subject">The subject</param>
        public Node(T subject)
        {
            _subject = subject;
        }

        /// <summary>
        /// Provides access to the subject for this node
        /// </summary>
        public T Subject
        {
            get { return _subject; }
        }

        /// <summary>
        /// Provides access to the children belonging to this node
        /// </summary>
        public List<Node<T>> Children
        {
            get
            {
                // Created lazily with a second check under the lock, so concurrent first reads
                // share one list. _children stays null until first read, and IsForestEqual treats
                // null like an empty list.
                if (_children == null)
                {
                    lock (this)
                    {
                        if (_children == null)
                        {
                            _children = new List<Node<T>>();
                        }
                    }
                }
                return _children;
            }
        }

        /// <summary>
        /// Provides access to the parent for this node
        /// </summary>
        public Node<T> Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                // Locks this node first, then the old or new parent.
                lock (this)
                {
                    // Remove node from existing parent's children if it has a parent
                    if (_parent != null)
                    {
                        // Remove and Contains use Equals, which compares subjects only, so a
                        // sibling with an equal subject counts as this node.
                        lock (_parent)
                        {
                            _parent.Children.Remove(this);
                        }
                    }

                    // Set new parent
                    _parent = value;

                    // Add node to new parent's children if the parent isn't null
                    if (_parent != null)
                    {
                        lock (_parent)
                        {
                            // Reassigning the same parent removes and re-adds the node, moving it
                            // to the end of that parent's children. Setting null only detaches it.
                            if (!_parent.Children.Contains(this))
                            {
                                _parent.Children.Add(this);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the hash code for this instance
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // A null subject hashes to 0. Otherwise the result is five times the subject's hash,
            // for example 7 gives 35. This stays consistent with Equals comparing subjects only.
            return (5 * _subject?.GetHashCode()).GetValueOrDefault();
        }

        /// <summary>
        /// Determines if this instance has the same subject as another
        /// </summary>
        /// <param name="obj">The instance to test for</param>
        /// <returns>True if the nodes have the same subject, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj is Node<T>)
            {
                Node<T> B = (Node<T>)obj;

                // Nodes are equal when both subjects are null or the subjects are equal. Parents
                // and children are ignored here.
                if (_subject != null)
                {
                    if (!_subject.Equals(B._subject))
                        return false;
                }
                else if (B._subject != null)
                    return false;

                return true;
            }
            else
            {
                return false;
            }
        }        

        public bool BranchEquals(Node<T> other)
        {
            // Compares whole subtrees. The raw fields are passed so that nodes whose children were
            // never read are not given empty lists.
            return (this.Equals(other) && IsForestEqual(this._children, other._children));
        }

        public static bool IsForestEqual(List<Node<T>> a, List<Node<T>> b)
        {
            // A null list and an empty list count as equal.
            if (a == null || a.Count == 0)
            {
                if (b != null && b.Count > 0)
                {
                    return false;
                }
            }
            else
            {
                if (b == null || b.Count != a.Count)
                {
                    return false;
                }

                // Sibling order does not matter. Each node in a is paired with the first equal
                // node in b, and their subtrees are compared recursively.
                foreach (var nodeA in a)
                {
                    var nodeB = b.FirstOrDefault(n => nodeA.Equals(n));

                    if (nodeB == null)
                    {
                        return false;
                    }
                    else if (!nodeA.BranchEquals(nodeB)) // Check other branch
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Provides as a string representation
        /// </summary>
        /// <returns>The string for this instance</returns>
        public override string ToString()
        {
            // A null subject gives an empty string.
            return Subject?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The subject for this node
        /// </summary>
        private T _subject;

        /// <summary>
        /// The children of this node in a tree
        /// </summary>
        private List<Node<T>> _children;

        /// <summary>
        /// The parent to this node in a tree
        /// </summary>
        private Node<T> _parent;
    }
}
