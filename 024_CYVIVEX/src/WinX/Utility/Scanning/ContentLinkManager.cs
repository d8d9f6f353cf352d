/*
 * Holds a single pending link request from a source content to a target property, which can be
 * paused, resumed, cancelled and finally matched against a found target. SetReferenceActive makes
 * a request active and also remembers its source. Stop parks that source so Continue can
 * reactivate it, while Cancel drops both the source and the target property. SetFoundTargetId
 * records the target that was reached, and TryGetReference yields the source only while a request
 * is active and the caller's target equals that recorded target. Changed fires with null arguments
 * after each activation, resume, stop or cancel.
 */
namespace CYVIVEX.WinX.Utility.Scanning
{
    using System;
    using CYVIVEX.WinX.Library.Interfaces;

    public class ContentLinkManager : IContentLinkManager
    {
        public ContentLinkManager()
        {
            this.mFoundTargetId = mStoredSourceId = mSourceId = null;
            this.mScanMode = false;
        }
        /// <summary>
        /// Returns if the linkmanager has an active link request
        /// </summary>
        public virtual bool IsActive
        {
            get { return this.GetIsActiveState(); }
        }
        /// <summary>
        /// Returns whether for a given target id an active request is 
        /// </summary>
        /// <param name="targetPropertyId"></param>
        /// <returns></returns>
        public virtual bool GetIsActiveState(String targetPropertyId = null)
        {
            // With no property id this only asks whether a source is active; with one, that id
            // must also equal the stored target property.
            return ((targetPropertyId == null || targetPropertyId.Equals(this.mTargetPropertyId)) && this.mSourceId != null);
        }

        public virtual bool CanBeContinued(String targetPropertyId = null)
        {
            return (this.mStoredSourceId != null && (targetPropertyId == null || targetPropertyId.Equals(this.mTargetPropertyId)));
        }

        public virtual void SetReferenceActive(Guid sourceId, String sourceDescription, String targetPropertyId, bool scanMode = false)
        {
            this.mScanMode = scanMode;
            this.mSourceId = this.mStoredSourceId = sourceId;
            this.mTargetPropertyId = targetPropertyId;
            this.mSourceDescription = sourceDescription;
            if (this.Changed != null)
            {
                Changed(this, null);
            }
        }

        public virtual void Continue()
        {
            this.mSourceId = this.mStoredSourceId;
            if (this.Changed != null)
            {
                Changed(this, null);
            }
        }

        public virtual void SetFoundTargetId(Guid foundReference)
        {
            this.mFoundTargetId = foundReference;
        }

        public virtual bool TryGetReference(out Guid sourceReference, out String targetPropertyId, Guid validTargetReference)
        {
            sourceReference = Guid.Empty;
            // The target property id is handed out even when the method returns false.
            targetPropertyId = this.mTargetPropertyId;
            // Both conditions must hold: a source must be active and the found target must equal
            // validTargetReference. A found target that was never set never matches.
            if (this.mSourceId != null && validTargetReference.Equals(this.mFoundTargetId))
            {
                sourceReference = (Guid)this.mSourceId;
                return true;
            }
            return false;
        }

        public virtual void Stop(bool cancel = false)
        {
            // Stopping without cancelling moves the active source into the stored slot, so
            // CanBeContinued becomes true. Cancelling clears it, so the request cannot be resumed.
            this.mStoredSourceId = cancel ? null : this.mSourceId;
            this.mSourceId = null;
            if (cancel) this.mTargetPropertyId = null;
            if (this.Changed != null)
            {
                this.Changed(this, null);
            }
        }

        public virtual void Cancel()
        {
            this.Stop(true);
        }

        public virtual String SourceTitle
        {
            get
            {
                if (this.GetIsActiveState())
                {
                    return this.mSourceDescription;
                }
                return null;
            }
        }

        public virtual String ActiveTargetPropertyId
        {
            get { return this.mTargetPropertyId; }
        }

        /// <summary>
        ///     Wird aufgerufen wenn ein Zustand der Source sich ändert
        /// </summary>
        public event EventHandler Changed;

        #region private
        protected Guid? mSourceId = null;
        protected String mTargetPropertyId = null;
        protected String mSourceDescription = "";

        protected Guid? mStoredSourceId = null;
        protected Guid? mFoundTargetId = null;
        protected bool mScanMode = false;
        #endregion
    }
}
