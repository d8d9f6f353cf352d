using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Kernel.Interfaces;

namespace CYVIVEX.Service
{
    /// <remark>
    /// This class represent a tree item. It comes as an simple directed tree. 
    /// This Mean each element contains a list of childs.
    /// This element stores the defined subject an all parents.
    /// The idea is here to strictly use parent to child recursion. this ensures an O(n non recursive behaviour(-; )
    /// </remark>
    [DataContract(Name = "TreeItemOf{0}")]
    public class TreeItem<T> : TreeItemBase, IUniqueIdentifiable
        where T : IUniqueIdentifiable
    {
        /// <summary>
        /// The backing fields keep uid, version and deleted apart from the subject, so an item can
        /// describe a subject that is not loaded.
        /// </summary>
        private T subject;
        private List<TreeItem<T>> children;
        private Guid uid;
        private bool deleted;
        private int version;

        /// <summary>
        /// tree item constructor.
        /// </summary>
        /// <param name="subject">The subject of this treeitem, this could be null if i's an new created element!</param>
        /// <param name="children">A list of tree items which are the children of this subject</param>
        public TreeItem(T subject, List<TreeItem<T>> children)
        {
            // With a null subject the item starts as Guid.Empty, version -1 and not deleted,
            // marking a newly created element.
            this.subject = subject;
            uid = subject == null ? Guid.Empty : subject.UID;
            version = subject == null ? -1 : subject.Version;
            deleted = subject == null ? false : subject.IsDeleted;
            // The child list is copied, so later changes to the caller's list do not reach this
            // tree.
            this.children = children == null ? new List<TreeItem<T>>() : new List<TreeItem<T>>(children);
        }

        /// <summary>
        /// tree item constructor. The child list is a new list which is empty.
        /// </summary>
        /// <param name="subject">The subject of this treeitem, this could be null if i's an new created element!</param>
        public TreeItem(T subject) : this(subject, null) { }

        /// <summary>
        /// tree item constructor. The subject is stays null, and the child list is a new empty List.
        /// /// </summary>
        /// <param name="uid">The id of the unavailable subject.</param>
        /// <param name="deleted">Signals if the element is deleted.</param>
        /// <param name="version">The currnet version of the database.</param>
        public TreeItem(Guid uid, int version, bool deleted, List<TreeItem<T>> children)
        {
            // Subject stays default; only the identity, version and deleted flag describe the
            // element.
            subject = default(T);
            this.uid = uid;
            this.version = version;
            this.deleted = deleted;
            this.children = children == null ? new List<TreeItem<T>>() : new List<TreeItem<T>>(children);
        }

        /// <summary>
        /// tree item constructor. The subject is stays null, and the child list is a new empty List. 
        /// </summary>
        /// <param name="uid">The id of the unavailable subject.</param>
        /// <param name="deleted">Signals if the element is deleted.</param>
        /// <param name="version">The currnet version of the database.</param>
        public TreeItem(Guid uid, int version, bool deleted)
            : this(uid, version, deleted, null) { }

        /// <summary>
        /// Add the defined child to this list of childs.
        /// </summary>
        /// <param name="child">The child to add.</param>
        public void AddChild(TreeItem<T> child)
        {
            // Adds to the internal list directly, unlike the Children getter, which hands out a
            // copy.
            this.children.Add(child);
        }

        /// <summary>
        /// The subject which is stored by th isitem
        /// (can be null in case of adding a new not existing element)
        /// </summary>
        [DataMember]
        public T Subject { 
            get { return subject; } 
            set { subject = value; } 
        }

        /// <summary>
        /// The UID of the non existing subject or the Subject!
        /// </summary>
        [DataMember]
        public Guid UID
        {
            get { return uid; } 
            set { uid = value; }
        }

        /// <summary>
        /// The childs of the defined subject.
        /// </summary>
        [DataMember]
        public List<TreeItem<T>> Children 
        {
            // The getter returns a fresh copy each time, so adding to Children has no effect; use
            // AddChild instead.
            get { return children == null ? new List<TreeItem<T>>() : 
                new List<TreeItem<T>>(children); }
            set { children = value; }
        }

        /// <summary>
        /// Hash uses UID only, which matches Equals because UID is always part of equality.
        /// </summary>
        public override int GetHashCode()
        {
            UID.GetHashCode();
            return UID.GetHashCode();
        }

        /// <summary>
        /// UID, Subject and IsDeleted decide equality; Version and Children are ignored, so trees
        /// with different children can compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TreeItem<T>)
            {
                var ti = (TreeItem<T>)obj;

                UID.GetHashCode();
                if (!ti.UID.Equals(UID)) { return false; }

                if (ti.Subject == null)
                {
                    if (this.Subject != null) { return false; }
                }
                else if (!ti.Subject.Equals(this.Subject)) { return false; }
                if (ti.IsDeleted != IsDeleted) { return false; }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extracts the subject of an defined tree item.
        /// </summary>
        /// <param name="t">The tree item</param>
        /// <returns>The extracted subject</returns>
        public static T ExtractSubject(TreeItem<T> t)
        {
            // Throws NullReferenceException when t is null.
            return t.Subject;
        }

        /// <summary>
        /// The last known version of the CYVIVEX database.
        /// </summary>
        [DataMember]
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Specifies if the Element is deleted.
        /// </summary>
        [DataMember]
        public bool IsDeleted
        {
            get { return deleted; }
            set { deleted = value; }
        }
    }
}
