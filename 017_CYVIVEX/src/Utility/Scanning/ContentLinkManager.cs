/*
 * Holds one pending link between a source object and a target property: SetReferenceActive starts
 * it, Stop pauses it (keeping the source for Continue) or cancels it, and TryGetReference hands
 * the source back once the target recorded by SetFoundTargetId matches. Changed fires after start,
 * continue and stop.
 */
using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility.Scanning
{
    public class ContentLinkManager : IContentLinkManager
    {
        /// <summary>
        /// Non-null only while the link is active; IsActive and SourceTitle depend on it.
        /// </summary>
        protected Guid? mSourceId;
        protected string mTargetPropertyId;
        protected string mSourceDescription = "";

        /// <summary>
        /// Copy of the source kept across a plain Stop so Continue can resume; a cancel clears it.
        /// </summary>
        protected Guid? mStoredSourceId;
        protected Guid? mFoundTargetId;
        protected bool mScanMode;

        public event EventHandler Changed;
        
        public ContentLinkManager()
        {
            Initialize();
        }

        public virtual bool IsActive
        {
            get
            {
                return GetIsActiveState();
            }
        }

        /// <summary>
        /// A null property ID matches any target property, so the result then depends only on
        /// whether a source is set.
        /// </summary>
        public virtual bool GetIsActiveState(string targetPropertyId = null)
        {
            return (targetPropertyId == null || targetPropertyId.Equals(this.mTargetPropertyId))&&this.mSourceId.HasValue;
        }

        public virtual bool CanBeContinued(string targetPropertyId = null)
        {
            return (this.mStoredSourceId.HasValue)&&(targetPropertyId == null || targetPropertyId.Equals(this.mTargetPropertyId));
        }

        public virtual void SetReferenceActive(Guid sourceId, string sourceDescription, string targetPropertyId, bool scanMode = false)
        {
            this.mScanMode = scanMode;
            this.mSourceId = mStoredSourceId = sourceId;
            this.mTargetPropertyId = targetPropertyId;
            this.mSourceDescription = sourceDescription;
            if (Changed != null)
            {
                Changed(this, null);
            }
        }

        public virtual void Continue()
        {
            this.mSourceId = mStoredSourceId;
            if (Changed != null)
            {
                Changed(this, null);
            }
        }

        public virtual void SetFoundTargetId(Guid? foundReference)
        {
            this.mFoundTargetId = foundReference;
        }

        /// <summary>
        /// Succeeds only while active and when validTargetReference equals the last found target; a
        /// null found target never matches. The property ID is output even on failure, while the
        /// source is then Guid.Empty.
        /// </summary>
        public virtual bool TryGetReference(out Guid sourceReference, out string targetPropertyId, Guid validTargetReference)
        {
            sourceReference = new Guid();
            targetPropertyId = this.mTargetPropertyId;
            if (mSourceId.HasValue && validTargetReference.Equals(this.mFoundTargetId))
            {
                sourceReference = this.mSourceId.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A plain Stop copies the current source into storage, so a second Stop without Continue
        /// in between stores null and Continue can no longer resume; a cancel also forgets the
        /// property ID.
        /// </summary>
        public virtual void Stop(bool cancel=false)
        {
            this.mStoredSourceId = cancel ? null : this.mSourceId;
            this.mSourceId = null;
            if(cancel)
            {
                this.mTargetPropertyId = null;
            }
            if(Changed != null)
            {
                Changed(this,null);
            }
        }

        public virtual void Cancel()
        {
            Stop(true);
        }

        /// <summary>
        /// Resets every field without raising Changed; the constructor runs it through Initialize.
        /// </summary>
        public void Deinitialize()
        {
            mScanMode = false;
            mSourceDescription = "";
            mSourceId = null;
            mTargetPropertyId = null;
            mStoredSourceId = null;
            mFoundTargetId = null;
            mScanMode = false;
        }

        public void Initialize()
        {
            Deinitialize();
        }

        /// <summary>
        /// Null whenever the link is inactive, even though the description is kept.
        /// </summary>
        public virtual string SourceTitle
        {
            get
            {
                return GetIsActiveState() ? mSourceDescription : null;
            }
        }

        public virtual string ActiveTargetPropertyId
        {
            get
            {
                return mTargetPropertyId;
            }
        }
    }
}
