/*
 * Relays object-level notifications to environment-wide events: each On method raises the event of
 * the same name when it has subscribers and otherwise does nothing. Plain notifications pass the
 * sender straight through, while reference and relation notifications first wrap their parameters
 * in an args object. The validating, save-allowed, delete-allowed and reset methods take the
 * caller's cancel flag by reference, seed the args with it and write back whatever the handlers
 * left. The class keeps no state besides the subscriber lists, so the order in which events are
 * raised is up to the callers.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.ExclusiveAccess;
using CYVIVEX.Kernel.Replication;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Environment-wide events of all objects: every object reports its own events here as well, so
    /// a subscriber (e.g. a module) sees them for all instances. Handlers that cancel set the cancel
    /// flag of the event arguments; it is handed back to the object.
    /// </summary>
    public class CyvivexEventManager
    {
        /// <summary>
        /// These notifications carry only the object, so subscribers have no way to veto them.
        /// </summary>
        public event BaseClass.BaseClassEventHandler InstanceSaved;
        public event BaseClass.BaseClassEventHandler InstanceInitialized;
        public event BaseClass.BaseClassEventHandler InstanceDeleted;
        public event BaseClass.BaseClassEventHandler InstanceCreated;
        public event BaseClass.BaseClassEventHandler InstanceInvalidated;
        public event BaseClass.BaseClassEventHandler InstanceBeforeUpdateByChangeNotification;
        public event BaseClass.BaseClassEventHandler InstanceAfterUpdateByChangeNotification;
        /// <summary>
        /// Save preparation and reverting pass the caller's ObjectUpdatedEventArgs on unchanged, so
        /// any change a handler makes to it is visible to the caller afterwards.
        /// </summary>
        public event BaseClass.PrepareObjectForSaveHandler PrepareForSave;
        public event BaseClass.PrepareObjectForSaveHandler BeforeRevertUnsavedChanges;
        public event BaseClass.PrepareObjectForSaveHandler AfterRevertUnsavedChanges;
        public event BaseClass.PropertyValueChangedHandler PropertyValueChanged;
        public event BaseClass.PropertyIdxValueChangedHandler PropertyIdxValueChanged;
        public event BaseClass.PropertyValueValidatingHandler PropertyValueValidating;
        public event BaseClass.PropertyIdxValueValidatingHandler PropertyIdxValueValidating;
        public event BaseClass.ReferencedHandler InstanceReferencedBy;
        public event BaseClass.ReferencedHandler InstanceNotLongerReferencedBy;
        public event BaseClass.BeforeSaveHandler InstanceSaveAllowed;
        public event BaseClass.BeforeDeleteHandler InstanceDeletedAllowed;
        public event RelationalObject.RelationEventHandler InstanceAddedToRelationship;
        public event RelationalObject.RelationEventHandler InstanceRemovedFromRelationship;
        /// <summary>
        /// Check-out and release hand handlers the caller's own CheckOutEventArgs object instead of
        /// a by-ref flag.
        /// </summary>
        public event EventHandler<CheckOutEventArgs> CheckOutAllowed;
        public event EventHandler<CheckOutEventArgs> ReleaseAllowed;
        public event EventHandler<ReplicationEventArgs> ReplicationCompleted;
        public event EventHandler<SerializedEventArgs> Serialized;
        public event EventHandler<CancelEventArgs> BeforeReset;

        /// <summary>
        /// The null-conditional Invoke reads the delegate once, so a handler removed on another
        /// thread between the check and the call cannot cause a null reference.
        /// </summary>
        internal virtual void OnInstanceSaved(BaseClass sender) { InstanceSaved?.Invoke(sender); }
        internal virtual void OnInstanceInitialized(BaseClass sender) { InstanceInitialized?.Invoke(sender); }
        internal virtual void OnInstanceDeleted(BaseClass sender) { InstanceDeleted?.Invoke(sender); }
        internal virtual void OnInstanceCreated(BaseClass sender) { InstanceCreated?.Invoke(sender); }
        internal virtual void OnInstanceInvalidated(BaseClass sender) { InstanceInvalidated?.Invoke(sender); }
        internal virtual void OnInstanceBeforeUpdateByChangeNotification(BaseClass sender) { InstanceBeforeUpdateByChangeNotification?.Invoke(sender); }
        internal virtual void OnInstanceAfterUpdateByChangeNotification(BaseClass sender) { InstanceAfterUpdateByChangeNotification?.Invoke(sender); }

        internal virtual void OnPrepareForSave(BaseClass sender, ObjectUpdatedEventArgs e) { PrepareForSave?.Invoke(sender, e); }
        internal virtual void OnBeforeRevertUnsavedChanges(BaseClass sender, ObjectUpdatedEventArgs e) { BeforeRevertUnsavedChanges?.Invoke(sender, e); }
        internal virtual void OnAfterRevertUnsavedChanges(BaseClass sender, ObjectUpdatedEventArgs e) { AfterRevertUnsavedChanges?.Invoke(sender, e); }

        internal virtual void OnPropertyValueChanged(BaseClass sender, BaseProperty property, ValueChangedArgs e) { PropertyValueChanged?.Invoke(sender, property, e); }
        internal virtual void OnPropertyIdxValueChanged(BaseClass sender, BaseProperty property, ValueChangedIdxArgs e) { PropertyIdxValueChanged?.Invoke(sender, property, e); }

        internal virtual void OnPropertyValueValidating(BaseClass sender, BaseProperty property, object value, object oldValue, object originalValue, ref bool cancel)
        {
            // Copying the delegate to a local does the same as ?.Invoke: the null check and the
            // call see one and the same subscriber list.
            var handler = PropertyValueValidating;
            if (handler != null)
            {
                // Seeding Cancel with the incoming flag lets handlers see an earlier veto; all
                // handlers of a multicast delegate share this one args object, so each sees what
                // the previous one set.
                var args = new ValueCancelArgs(value, oldValue, originalValue) { Cancel = cancel };
                handler(sender, property, args);
                // The last writer wins: cancel false in and a handler setting true gives true,
                // while cancel true in and a handler setting false gives false, so a handler can
                // lift an earlier veto.
                cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Works the same way as the non-indexed relay, with the index of the changed element added
        /// to the args.
        /// </summary>
        internal virtual void OnPropertyIdxValueValidating(BaseClass sender, BaseProperty property, int index, object value, object oldValue, object originalValue, ref bool cancel)
        {
            var handler = PropertyIdxValueValidating;
            if (handler != null)
            {
                var args = new ValueIdxCancelArgs(index, value, oldValue, originalValue) { Cancel = cancel };
                handler(sender, property, args);
                cancel = args.Cancel;
            }
        }

        /// <summary>
        /// The sender stays as given; the property, the reference and refObject travel together in
        /// one ReferenceChangedArgs.
        /// </summary>
        internal virtual void OnInstanceReferencedBy(BaseClass sender, BaseProperty property, Reference reference, BaseClass refObject)
        {
            InstanceReferencedBy?.Invoke(sender, new ReferenceChangedArgs(property, reference, refObject));
        }

        internal virtual void OnInstanceNotLongerReferencedBy(BaseClass sender, BaseProperty property, Reference reference, BaseClass refObject)
        {
            InstanceNotLongerReferencedBy?.Invoke(sender, new ReferenceChangedArgs(property, reference, refObject));
        }

        /// <summary>
        /// Without subscribers the flag comes back exactly as it was passed in.
        /// </summary>
        internal virtual void OnInstanceSaveAllowed(BaseClass sender, ref bool cancel)
        {
            var handler = InstanceSaveAllowed;
            if (handler != null)
            {
                var args = new CancelEventArgs(cancel);
                handler(sender, args);
                cancel = args.Cancel;
            }
        }

        internal virtual void OnInstanceDeletedAllowed(BaseClass sender, ref bool cancel)
        {
            var handler = InstanceDeletedAllowed;
            if (handler != null)
            {
                var args = new CancelEventArgs(cancel);
                handler(sender, args);
                cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Unlike the other relays this one takes a Proxy as sender; the cancel round trip is the
        /// same.
        /// </summary>
        internal virtual void OnBeforeReset(Proxy sender, ref bool cancel)
        {
            var handler = BeforeReset;
            if (handler != null)
            {
                var args = new CancelEventArgs(cancel);
                handler(sender, args);
                cancel = args.Cancel;
            }
        }

        /// <summary>
        /// The relationship and parent go into a new RelationChangedArgs on each raise; the sender
        /// stays the related object.
        /// </summary>
        internal virtual void OnInstanceAddedToRelationship(RelationalObject sender, Relationship relation, RelationalObject parent)
        {
            InstanceAddedToRelationship?.Invoke(sender, new RelationChangedArgs(relation, parent));
        }

        internal virtual void OnInstanceRemovedFromRelationship(RelationalObject sender, Relationship relation, RelationalObject parent)
        {
            InstanceRemovedFromRelationship?.Invoke(sender, new RelationChangedArgs(relation, parent));
        }

        /// <summary>
        /// These relays pass an args object built by the caller straight through; their senders are
        /// typed as content, replication configuration and context objects.
        /// </summary>
        internal virtual void OnCheckOutAllowed(ContentClass sender, CheckOutEventArgs e) { CheckOutAllowed?.Invoke(sender, e); }
        internal virtual void OnReleaseAllowed(ContentClass sender, CheckOutEventArgs e) { ReleaseAllowed?.Invoke(sender, e); }
        internal virtual void OnReplicationCompleted(ReplicationConfiguration sender, ReplicationEventArgs e) { ReplicationCompleted?.Invoke(sender, e); }
        internal virtual void OnSerialized(Context sender, SerializedEventArgs e) { Serialized?.Invoke(sender, e); }
    }
}
