/*
 * Presents a graph connection between two scoped smart-model elements as a scoped connection in
 * the parent's context. When the target end is set, it finds a matching connection in that
 * context, attaches an existing one, or creates a new one, and queues change logs on the
 * application graph. When the target end is cleared or the connection is removed, it takes the
 * connection back out of the context. The inspectable properties write through to the connection
 * or to the child's smart model, notify the worksheet with a PropertyValueSet delta and raise
 * change notification; Refresh re-raises them all after the backing model changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels;
using Delta = CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.Common.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.Common.Models.Enum;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    /// <summary>
    /// IsReference keeps object identity during serialization. ScopedConnectionSmartModel is the
    /// only data member here; the other properties read from it or from the connected elements.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ScopeConnectionViewModel : ConnectionViewModel 
    {
        #region Construction
        /// <summary>
        /// Without a target end there is nothing to connect yet, so no scoped connection is looked
        /// up.
        /// </summary>
        public ScopeConnectionViewModel(OutputConnectorViewModel from)
            : this(from, null)
        {
        }

        /// <summary>
        /// Cached contract type, built on first access once Worksheet is set.
        /// </summary>
        System.Type _editorBuilderContractType;

        /// <summary>
        /// Fallback returned by DeleteConfig whenever the target element is not a scoped meta
        /// class. The same instance is returned on every such read.
        /// </summary>
        private SMACMDeleteConfig mDefaultDeleteConfig = new SMACMDeleteConfig("Not deleteable", 0);

        SMScopedConnection mConnection = null;

        public ScopeConnectionViewModel(OutputConnectorViewModel from, InputConnectorViewModel to) :
            base(from, to)
        {
            // A target given at construction triggers the same lookup or creation that OnToChanged
            // performs later.
            if (to != null)
            {
                UpdateScopedConnection();
            }
        }

        /// <summary>
        /// Used when the scoped connection already exists. It is adopted as is, without a context
        /// lookup and without queuing changes.
        /// </summary>
        public ScopeConnectionViewModel(OutputConnectorViewModel from, InputConnectorViewModel to, SMScopedConnection smConn) :
            base(from, to)
        {
            mConnection = smConn;

            if (mConnection != null)
            {
                mConnection.AreDirectDependenciesSpecified = true;
            }
        }

        /// <summary>
        /// Overridden to false, so this connection does not claim its input connector exclusively.
        /// </summary>
        public override bool IsExclusiveInputConnection
        {
            get { return false; }
        }

        [Inspectable]
        [Category("System")]
        public string Name
        {
            get
            {
                if (mConnection != null)
                {
                    return mConnection.Name;
                }
                else return null;
            }
            // Without a backing connection the setter does nothing at all, not even raise a
            // notification.
            set
            {
                if(mConnection != null)
                {
                    mConnection.Name = value;

                    From.Element?.Worksheet?.OnSmartModelChanged(mConnection, Delta.PropertyValueSet.Instance);
                    RaisePropertyChanged(() => Name);
                }
            }
        }

        public WorksheetViewModel Worksheet { get; set; }

        /// <summary>
        /// Builds IGenericPropertyEditorBuilderProvider&lt;T&gt; closed over the worksheet's
        /// runtime type. For a worksheet of type ApplicationGraphViewModel this gives
        /// IGenericPropertyEditorBuilderProvider&lt;ApplicationGraphViewModel&gt;. The result stays
        /// null, and is not cached, while Worksheet is unset.
        /// </summary>
        public override Type PropertyEditorBuilderProviderContractType
        {
            get
            {
                if (_editorBuilderContractType == null && Worksheet != null)
                {
                    _editorBuilderContractType = typeof(IGenericPropertyEditorBuilderProvider<>).MakeGenericType(Worksheet.GetType());
                }
                return _editorBuilderContractType;
            }
        }


        [Inspectable]
        [Category("System")]
        public string Description
        {
            get
            {
                if (mConnection != null)
                {
                    return mConnection.Description;
                }
                else return null;
            }
            set
            {
                if (mConnection != null)
                {
                    mConnection.Description = value;

                    From.Element?.Worksheet?.OnSmartModelChanged(mConnection, Delta.PropertyValueSet.Instance);
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        [Inspectable]
        [Category("System")]
        public string Namespace
        {
            get
            {
                if (mConnection != null)
                {
                    return mConnection.Namespace;
                }
                else return null;
            }
            set
            {
                if (mConnection != null)
                {
                    mConnection.Namespace = value;

                    From.Element?.Worksheet?.OnSmartModelChanged(mConnection, Delta.PropertyValueSet.Instance);
                    RaisePropertyChanged(() => Namespace);
                }
            }
        }

        [DataMember]
        public SMScopedConnection ScopedConnectionSmartModel
        {
            get { return mConnection; }
            set { mConnection = value; }
        }


        /// <summary>
        /// ScopedRelation and ScopedLinkMetaProperty share the single SMObject slot. Each getter
        /// yields null when the slot holds the other kind, and setting one replaces the other.
        /// </summary>
        [Inspectable]
        [Category("ACM")]
        [Description("Relation used for linking scopes")]
        [DisplayName("Scoped relation")]
        public SMRelation ScopedRelation
        {
            get { return ScopedConnectionSmartModel?.SMObject as SMRelation; }
            set
            {
                if (ScopedConnectionSmartModel != null)
                    ScopedConnectionSmartModel.SMObject = value;
            }
        }

        [Inspectable]
        [Category("ACM")]
        [Description("Link property used for linking scopes")]
        [DisplayName("Scoped link property")]
        public SMMetaProperty ScopedLinkMetaProperty
        {
            get { return ScopedConnectionSmartModel?.SMObject as SMMetaProperty; }
            set
            {
                if (ScopedConnectionSmartModel != null)
                    ScopedConnectionSmartModel.SMObject = value;
            }
        }

        /// <summary>
        /// A new target re-runs the connection lookup. A cleared target detaches the connection
        /// from its context, but only while the source element is still present.
        /// </summary>
        protected override void OnToChanged()
        {
            base.OnToChanged();

            if (To != null)
            {
                UpdateScopedConnection();
            }
            else
            {
                if(From?.Element != null)
                {
                    RemoveFromContext();
                }
            }
        }

        public override void  OnRemoved()
        {
            base.OnRemoved();

            RemoveFromContext();
        }

        /// <summary>
        /// Only the context's connection list is changed; mConnection keeps its Context reference.
        /// GetOrCreateConnection later sees the connection missing from AllConnections and re-adds
        /// it.
        /// </summary>
        public void RemoveFromContext()
        {
            SMContext context = mConnection?.Context;
            if (context != null && From != null)
            {
                // The source element's worksheet is cast to the application graph, which receives
                // the queued changes.
                ApplicationGraphViewModel ag = (ApplicationGraphViewModel)From.Element.Worksheet;

                context.AllConnections.Remove(mConnection);

                SmartModelChangeLog changelog = new SmartModelChangeLog(true);
                changelog.Add(context, Delta.DependencyRemoved.Instance);
                changelog.Add(mConnection, Delta.Removed.Instance);

                ag.QueueChanges(changelog, true, true);
            }
        }

        /// <summary>
        /// Returns null when the source end is missing or its smart model is not a context scope.
        /// </summary>
        public ISMContextScope ParentSmartModel()
        {
            return ((SmartModelViewModel)From?.Element)?.SmartModel as ISMContextScope;
        }

        public ISMContextScope ChildSmartModel()
        {
            return ((SmartModelViewModel)To?.Element)?.SmartModel as ISMContextScope;
        }

        public void UpdateScopedConnection()
        {
            GetOrCreateConnection();
        }

        /// <summary>
        /// Runs only on an application graph and only when both ends resolve to context scopes. The
        /// context always comes from the parent scope.
        /// </summary>
        protected void GetOrCreateConnection()
        {
            if (From?.Element?.Worksheet is ApplicationGraphViewModel)
            {
                ApplicationGraphViewModel ag = (ApplicationGraphViewModel)From.Element.Worksheet;
                Situation situation = ag.Situation;

                ISMContextScope parent = ((SmartModelViewModel)From.Element)?.SmartModel as ISMContextScope;
                ISMContextScope child = ((SmartModelViewModel)To.Element)?.SmartModel as ISMContextScope;

                if (parent != null && child != null)
                {

                    var context = ((SMScopedMetaClass)parent).Context;

                    var parentMC = parent.TargetMetaClass;
                    var childMC = child.TargetMetaClass;                    

                    // find a context

                    if (context != null)
                    {
                        // there is a context found
                        if (mConnection != null)
                        {
                            // The connection is re-attached when it points at another context or
                            // is no longer in this context's list, for example after
                            // RemoveFromContext. The child scope is registered along with it, and
                            // context, connection and child are logged as added.
                            if (mConnection.Context != context || !context.AllConnections.Contains(mConnection))
                            {
                                mConnection.Context = context;

                                context.AllScopes.Add(child);

                                context.AllConnections.Add(mConnection);

                                SmartModelChangeLog changelog = new SmartModelChangeLog(true);
                                changelog.Add(context, Delta.DependencyAdded.Instance);
                                changelog.Add(mConnection, Delta.Added.Instance);
                                changelog.Add(child as SMObject, Delta.Added.Instance);

                                ag.QueueChanges(changelog, true, true);
                            }
                        }
                        else
                        {
                            // look in the already available connections for a matching scope
                            mConnection = ag.GetBestScopedConnection(context, parentMC, childMC, null, ((SmartModelViewModel)To.Element).Source);

                            if (mConnection == null)
                            {
                                // create new connection
                                String UUID = UniqueNamingService.Instance.GetBase62(4);
                                // For parent class Order and child class Line the name is
                                // "VII_Order_Line_" followed by the GetBase62(4) result, and the
                                // description below is "Order -> Line". A missing class name
                                // simply leaves its part empty.
                                var cName = "VII_" + parentMC?.Name + "_" + childMC?.Name + "_" + UUID;
                                var cDescription = parentMC?.Name + " -> " + childMC?.Name;
                                var nameSpace = context.Namespace;

                                mConnection = CommonAccess.SmartModelFactory.CreateScopedConnectionSmartModel(Guid.NewGuid(), nameSpace, cName, cDescription, parentMC, childMC, context, null);
                                // A new connection starts without a relation, so ScopedRelation
                                // stays null until UsesRelation is switched on and an SMObject is
                                // assigned.
                                mConnection.UsesRelation = false;
                                mConnection.AreDirectDependenciesSpecified = true;

                                context.AllScopes.Add(child);

                                context.AllConnections.Add(mConnection);

                                SmartModelChangeLog changelog = new SmartModelChangeLog(true);
                                changelog.Add(context, Delta.DependencyAdded.Instance);
                                changelog.Add(mConnection, Delta.Added.Instance);
                                changelog.Add(child as SMObject, Delta.Added.Instance);

                                ag.QueueChanges(changelog, true, true);
                            }
                        }
                    }
                    else
                    if (mConnection != null)
                    {
                        // no context found
                        if (mConnection.Context != null)
                        {
                            mConnection.Context = null;
                            SmartModelChangeLog changelog = new SmartModelChangeLog(true);
                            changelog.Add(mConnection, Delta.DependencySet.Instance);

                            ag.QueueChanges(changelog, true, true);
                        }
                    }

                    // Re-raises the inspectable properties, since mConnection may have just been
                    // assigned or re-attached.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Parent and child class names come from the connection itself, not from the graph
        /// elements, so they are null until a connection exists.
        /// </summary>
        [Inspectable]
        [Category("MetaData")]
        public string ParentMetaClass
        {
            get { return mConnection?.Parent?.Name; }
        }

        [Inspectable]
        [Category("MetaData")]
        public string ChildMetaClass
        {
            get { return mConnection?.Child?.Name; }
        }

        [Inspectable]
        [Category("ACM")]
        public bool UsesRelation
        {
            get
            {
                if (mConnection != null)
                {
                    return mConnection.UsesRelation;
                }
                else return false;
            }
            set
            {
                if (mConnection != null)
                {
                    if (mConnection.UsesRelation != value)
                    {
                        mConnection.UsesRelation = value;
                        // Switching modes clears SMObject, so a relation or link meta property
                        // chosen in the other mode is not kept. Setting the same value again
                        // changes nothing and raises no notification.
                        mConnection.SMObject = null;

                        From.Element?.Worksheet?.OnSmartModelChanged(mConnection, Delta.PropertyValueSet.Instance);                        
                        RaisePropertyChanged(() => UsesRelation);
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes CreationAllowed on the child's scoped meta class, not on the
        /// connection. Reading gives false when the target is absent or of another type, and
        /// writing is then ignored.
        /// </summary>
        [Inspectable]
        [Category("ACM")]
        public bool IsCreatable
        {
            get
            {
                if (To?.Element is ScopedMetaClassViewModel)
                {
                    return ((ScopedMetaClassViewModel)To.Element).SmartModel.CreationAllowed;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (To?.Element is ScopedMetaClassViewModel)
                {
                    ((ScopedMetaClassViewModel)To.Element).SmartModel.CreationAllowed = value;

                    // The child smart model, not the connection, is reported as changed here,
                    // since that is the object whose value was set.
                    From.Element?.Worksheet?.OnSmartModelChanged(ChildSmartModel() as SMObject, Delta.PropertyValueSet.Instance);                    
                    RaisePropertyChanged(() => IsCreatable);
                }
            }
        }

        /// <summary>
        /// Like IsCreatable, this lives on the child scope. When there is no scoped target, reads
        /// return the shared default config and writes are ignored.
        /// </summary>
        [Inspectable]
        [Category("ACM")]
        public SMACMDeleteConfig DeleteConfig
        {
            get
            {
                if (To?.Element is ScopedMetaClassViewModel)
                {
                    return ((ScopedMetaClassViewModel)To.Element).SmartModel.DeleteConfig;
                }
                else
                {
                    return mDefaultDeleteConfig;
                }
            }
            set
            {
                if (To?.Element is ScopedMetaClassViewModel)
                {
                    ((ScopedMetaClassViewModel)To.Element).SmartModel.DeleteConfig = value;

                    From.Element?.Worksheet?.OnSmartModelChanged(ChildSmartModel() as SMObject, Delta.PropertyValueSet.Instance);
                    RaisePropertyChanged(() => DeleteConfig);
                }
            }
        }
        #endregion
 

        /// <summary>
        /// The base refresh runs first, then every property that depends on mConnection or on the
        /// target element is raised again.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => Namespace);
            RaisePropertyChanged(() => Description);

            RaisePropertyChanged(() => UsesRelation);
            RaisePropertyChanged(() => IsCreatable);
            RaisePropertyChanged(() => DeleteConfig);
        }
    }
}
