/*
 * Wraps an IUniqueIdentifiable subject in a serializable tree node with child nodes. The UID,
 * version and deleted flag are copied from the subject at construction, or passed in directly when
 * a node is built without its subject, and they do not follow later changes to Subject. Child
 * lists are copied when passed in and when read, so callers change the node's own list only
 * through AddChild or the Children setter.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CYVIVEX.Kernel.Interfaces;

namespace CYVIVEX.Service
{
    /// <summary>
    /// The {0} is replaced by the generic argument's data contract name, giving for example
    /// TreeItemOfCyvivexContent.
    /// </summary>
    [DataContract(Name="TreeItemOf{0}")]
    public class TreeItem<T> : TreeItemBase  , IUniqueIdentifiable where T : IUniqueIdentifiable
    {
        private T subject;
        private List<TreeItem<T>> children;
        private Guid uid;
        private bool deleted;
        private int version;

        public TreeItem(T subject, List<TreeItem<T>> children)
        {
            this.subject = subject;
            this.uid = subject != null ? subject.UID : Guid.Empty;
            // Without a subject the UID is Guid.Empty, the version -1 and the node counts as not
            // deleted.
            this.version = subject != null ? subject.Version : -1;
            this.deleted = subject != null ? subject.IsDeleted : false;
            this.children = children == null ? new List<TreeItem<T>>() :
                new List<TreeItem<T>>(children);
        }

        public TreeItem(T subject)
            : this(subject, null)
        {
        }

        public TreeItem(Guid uid, int version, bool deleted, List<TreeItem<T>> children)
        {
            this.subject = default(T);
            this.uid = uid;
            this.version = version;
            this.deleted = deleted;
            this.children = children == null ? new List<TreeItem<T>>() :
                new List<TreeItem<T>>(children);
        }

        public TreeItem(Guid uid, int version, bool deleted)
            : this(uid, version, deleted, null)
        {
        }


        public void AddChild(TreeItem<T> child)
        {
            this.children.Add(child);
        }

        [DataMember]
        public T Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        [DataMember]
        public Guid UID
        {
            get
            {
                return uid;
            }
            set
            {
                uid = value;
            }
        }

        [DataMember]
        public List<TreeItem<T>> Children
        {
            get
            {
                // Returns a copy, so changes to the returned list do not reach the node; a null
                // internal list yields an empty one.
                return (children != null) ? new List<TreeItem<T>>(children) :
                    new List<TreeItem<T>>();
            }
            set
            {
                children = value;
            }
        }

        /// <summary>
        /// Hashes the UID alone; Equals also demands equal UIDs, so equal nodes always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.UID.GetHashCode();
        }

        /// <summary>
        /// Compares UID, Subject and IsDeleted; Version and Children are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TreeItem<T>)
            {
                if (((TreeItem<T>)obj).UID != this.UID)
                {
                    return false;
                }
                if (((TreeItem<T>)obj).Subject == null)
                {
                    if (this.Subject != null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (!((TreeItem<T>)obj).Subject.Equals(this.Subject))
                    {
                        return false;
                    }
                }
                if (((TreeItem<T>)obj).IsDeleted != this.IsDeleted)
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        public static T ExtractSubject(TreeItem<T> t)
        {
            return t.Subject;
        }

        [DataMember]
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        [DataMember]
        public bool IsDeleted
        {
            get { return deleted; }
            set { deleted = value; }
        }
    }

    /// <summary>
    /// KnownType and XmlInclude let both the data contract and the XML serializer accept
    /// TreeItem&lt;CyvivexContent&gt; where TreeItemBase is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TreeItem<CyvivexContent>))]
    [XmlInclude(typeof(TreeItem<CyvivexContent>))]
    public class TreeItemBase
    {
        public TreeItemBase()
        { 
        }
    }
}
