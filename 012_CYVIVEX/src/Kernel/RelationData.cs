using System;
using System.ComponentModel;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// <para>
    /// <b>Kernel</b>
    /// </para>
    /// <para>
    /// A RelationData object is the relation between two RelationalObjects. Every relation between two objects uses relation data.
    /// </para>
    /// </summary>
    /// <since>3.1.0</since>
    /// <see cref="RelationalObject"/>
    /// <see cref="Relationship"/>
    public class RelationData : ContentClass, IEquatable<RelationData>
    {
        #region private variables
        private RelationalObject owner;

        private RelationalObject child;

        private Relationship relationship;
        #endregion

        #region properties
        /// <summary>
        /// The <see cref="Relationship"/> this connection belongs to.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public Relationship Relationship
        {
            get
            {
                if (relationship == null)
                {
                    // The relationship is resolved lazily through the data factory. If that fails
                    // it stays null and is retried on the next access.
                    LoadRelationshipObject();
                }
                return relationship;
            }
            set
            {
                relationship = value;
            }
        }
        
        private void LoadRelationshipObject()
        {
            if (Environment != null)
            {
                relationship = Environment.CYVIVEXDataFactory().Relation(this);
            }
        }

        /// <summary>
        /// Gets the i18n name.
        /// </summary>
        /// <value>The name of the i18n.</value>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public override string Name
        {
            get
            {
                if (Child != null)
                {
                    return Child.Name;
                }
                return String.Empty;
            }
        }


        /// <summary>
        /// Gets the i18n description. Used to store long object descriptions, can be used as ClipboardText.
        /// </summary>
        /// <value>The i18n method.</value>
        /// <remarks>
        /// Multilingual support
        /// </remarks>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public override string Description
        {
            get
            {
                if (Child != null)
                {
                    return Child.Description;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The owner of this relation data object.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual RelationalObject Owner
        {
            get
            {
                if (owner == null)
                {
                    if (Relationship != null)
                    {
                        // The owner is resolved from the left-UID system property using the
                        // relationship's left target type. It is cached once found.
                        string systemPropertyName = GetSystemName(SystemStrings.RELLEFTUID);
                        GuidProperty uidProperty = this[systemPropertyName] as GuidProperty;
                        if (uidProperty != null)
                        {
                            owner = (RelationalObject)uidProperty.GetLinkedObject(Relationship.TargetTypeLeft);
                        }
                    }
                }

                return owner;
            }
            set
            {
                owner = value;
                string systemPropertyName = GetSystemName(SystemStrings.RELLEFTUID);
                // The field is always set. The UID property is written only when this data object
                // actually has that system property.
                if (this[systemPropertyName] != null)
                {
                    if (value != null)
                    {
                        this[systemPropertyName].SetValue(value.UID);
                    }
                    else
                    {
                        this[systemPropertyName].SetValue(null);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the owner UID.
        /// </summary>
        public virtual Guid? OwnerUID()
        {
            // A cached owner is used first, so no lookup is needed. Otherwise the stored left UID
            // is read without resolving the object.
            if (owner != null)
            {
                return owner.UID;
            }
      
            //Return the Owner UID

            BaseProperty uidProperty;
            if (TryGetSystemProperty(SystemStrings.RELLEFTUID, out uidProperty))
            {
                if (uidProperty is GuidProperty)
                {
                    return (uidProperty as GuidProperty).Value;
                }
            }
            return null;
        }        

        /// <summary>
        /// Gets the child UID.
        /// </summary>
        public virtual Guid? ChildUID()
        {
            // Same pattern as OwnerUID: the UID is read without loading the child object.
            if (child != null)
            {
                return child.UID;
            }

            //Return the Child UID

            BaseProperty uidProperty;
            if (TryGetSystemProperty(SystemStrings.RELRIGHTUID, out uidProperty))
            {
                if (uidProperty is GuidProperty)
                {
                    return (uidProperty as GuidProperty).Value;
                }
            }
            return null;
        }

        
        /// <summary>
        /// True if Child was already loaded
        /// </summary>
        public bool IsChildCached
        {
            get
            {
                return child != null;
            }
        }

        /// <summary>
        /// The child object in this relation data object.
        /// </summary>
        [PropertyScope(PropertyScopes.ScopeAdmin)]
        public virtual RelationalObject Child
        {
            get
            {
                GuidProperty uidProperty;
                // Without a relationship, the child's target type is unknown and nothing is
                // resolved. A null lookup result leaves the cache empty, so the next access tries
                // again.
                if (!IsChildCached && Relationship != null)
                {
                    if (TryGetSystemProperty(SystemStrings.RELRIGHTUID, out uidProperty))
                    {
                        BaseClass result = uidProperty.GetLinkedObject(Relationship.TargetTypeRight);
                        if (result != null)
                        {
                            child = (RelationalObject)result;
                        }
                    }
                }
                return child;
            }
            set
            {
                child = value;
                string systemPropertyName = GetSystemName(SystemStrings.RELRIGHTUID);
                if (this[systemPropertyName] != null)
                {
                    // The property is written with the child object itself, while the Owner setter
                    // writes a UID.
                    if (IsChildCached)
                    {
                        this[systemPropertyName].SetValue(child);
                    }
                    else
                    {
                        this[systemPropertyName].SetValue(null);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets all saved primary childs, automatically assigned to this object.
        /// </summary>
        /// <returns>A list with all saved primary childs.</returns>
        public override CYVIVEXClassList<BaseClass> PrimaryChilds()
        {
            // Relation data has no primary children, which ends the recursion started by
            // RelationalObject.PrimaryChilds.
            return new CYVIVEXClassList<BaseClass>();
        }

        /// <summary>
        /// Gets the child CYVIVEXObject-list of an object.
        /// </summary>
        /// <returns></returns>
        public override CYVIVEXClassList<BaseClass> AllChilds()
        {
            return new CYVIVEXClassList<BaseClass>();
        }

        internal override void SavingCompleted(bool success)
        {
            base.SavingCompleted(success);
            if (success)
            {
                // Owner may be resolved here through its UID, while the child is notified only if
                // it is already cached.
                if (Owner != null)
                {
                    Owner.Updated();
                }
                if (child != null)
                {
                    child.Updated();
                }
            }
        }

       /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object other)
        {
            return other != null && other is RelationData && Equals((RelationData)other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Weighted sum of the relationship hash and the child and owner UID hashes, with 31 as
            // the start value. For example, relationship hash 2, child UID hash 3 and no owner
            // give 31 + 10 + 21 = 62.
            int hashCode = 31;
            if (Relationship != null)
            {
                hashCode += 5 * Relationship.GetHashCode();
            }

            if (ChildUID() != null)
            {
                hashCode += 7 * ChildUID().GetHashCode();
            }

            if (OwnerUID() != null)
            {
                hashCode += 11 * OwnerUID().GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="toCompare">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="toCompare" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(RelationData toCompare)
        {
            if (toCompare != null)
            {
                // Two records are equal when they share the same relationship, child and owner,
                // with null matching only null. Child and Owner may resolve linked objects from
                // storage during the comparison.
                if (Relationship != null)
                {
                    if (!Relationship.Equals(toCompare.Relationship))
                    {
                        return false;
                    }
                }
                else if (toCompare.Relationship != null) { return false; }

                if (Child != null)
                {
                    if (!Child.Equals(toCompare.Child))
                    {
                        return false;
                    }
                }
                else if (toCompare.Child != null) {  return false; }

                if (Owner != null)
                {
                    if (!Owner.Equals(toCompare.Owner))
                    {
                        return false;
                    }
                }
                else if (toCompare.Owner != null) { return false; }


                return true;
            }
            return false;
        }
    }
}
