/*
 * A Guid-valued property that links its owner to another object. Setting Value tells the
 * previously linked object it is no longer referenced and the newly linked one that it now is,
 * except while init mode is active. Lookups of the linked object are narrowed to the target meta
 * class of the property's meta reference when that reference is usable. Assertions are raised when
 * it is not.
 */
namespace CYVIVEX.Content
{
    using System;
    using CYVIVEX.Kernel;

    
    internal class ReferenceProperty : GuidProperty
    {
        #region properties

        public virtual CYVIVEX.Kernel.Reference MetaReference
        {
            get { return (this.MetaProperty != null) ? this.MetaProperty.MetaReference : null; }
        }

        internal override Guid? Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // In init mode, we must not interfere with the pool concept
                BaseClass oldLinked = null;
                // Captured before the assignment so the previous target can still be told that it
                // lost this reference.
                if (!this.InitModeActive)
                {
                    oldLinked = this.LinkedObject;
                }

                // Kept to detect a real change, so re-assigning the same GUID, or null over null,
                // sends no notifications.
                Guid? oldValue = base.Value;

                // Assign the new value
                base.Value = value;

                // In init mode, we must not interfere with the pool concept
                if (!AreEqual(value, oldValue) && (!this.InitModeActive))
                {
                    // Check if we have a old linked object
                    if (oldLinked != null)
                    {
                        // Remove it
                        oldLinked.InternalOnNotLongerReferencedBy(this, this.Owner);
                    }

                    // Check if we have a new value defined? and an owner object
                    BaseClass newLinked = this.LinkedObject;
                    // Null when the new GUID resolves to no object, for example after clearing the
                    // value; then only the old link is notified.
                    if (newLinked != null)
                    {
                        // Tell link
                        newLinked.InternalOnReferencedBy(this, this.Owner);
                    }
                }
            }
        }


        #endregion


        #region constructor

        #endregion

        private bool AreEqual(Guid? guid1, Guid? guid2)
        {
            if ((!guid1.HasValue) && (!guid2.HasValue))
            {
                return true;
            }

            else if ((guid1.HasValue && !guid2.HasValue) || (!guid1.HasValue && guid2.HasValue))
            {
                return false;
            }

            return guid1.Equals(guid2);
        }

        /// <summary>
        /// Limits the missing-target-class assertion to once per property instance. The
        /// missing-reference assertion has no such limit, but is suppressed while the environment
        /// is initializing.
        /// </summary>
        private bool m_assertion60ThrownOnce = false;

        /// <summary>
        /// True only when a meta reference exists and names a target meta class; each failure
        /// returns false after possibly raising an assertion.
        /// </summary>
        private bool MetaReferenceOK()
        {
            if (this.MetaReference == null)
            {
                if (!Environment.IsInitializing())
                {
                    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), (int)ErrorBase.ErrorCode.LinkingEnvironemntNotInitialized, this);
                }
                return false;
            }
            if ( this.MetaReference.TargetMetaClass == null)
            {
                if (!m_assertion60ThrownOnce)
                {
                    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), (int)ErrorBase.ErrorCode.LinkingMetaTargetClassNull, this);
                    m_assertion60ThrownOnce = true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// With a usable meta reference, a null or Guid.Empty id returns null without any lookup,
        /// and other ids are searched within the target meta class. Otherwise the base lookup runs
        /// with no class filter.
        /// </summary>
        protected override BaseClass FindLinkedObject(Guid? id, MetaClass mc = null)
        {
            if (this.MetaReferenceOK())
            {
                // Try to find the object in the pool
                if ( (id != null) && ((Guid)id != Guid.Empty))
                {
                    return base.FindLinkedObject(id, this.MetaReference.TargetMetaClass);
                }
                else 
                {
                    return null;
                }   
            }
            else 
            {
                return base.FindLinkedObject(id);
            }
        }


    }
}
