/*
 * Base view model that holds shared state flags, each of which raises change notification when
 * set, plus a lazily built inspectable description of the object. It is a data contract. The
 * KnownType list lets the serializer recognise the listed subclasses. Only IsNew, IsVisible and
 * IsEnabled are data members, so the other flags come back false after a round trip.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.Common.Interfaces;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using System.ComponentModel;


namespace CYVIVEX.SmartModelling.UI.ViewModel
{
#region General Classes
    // DataContractSerializer rejects a derived type it has not been told about, so any subclass
    // stored through a ViewModelBase-typed member must appear in this list. IsReference = true on
    // the contract writes a shared instance once and refers to it by id afterwards, so elements
    // reached through several connections keep their identity and reference cycles do not recurse.
    [Serializable]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.Elements.ApplicationViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.Elements.ContextViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.Elements.ScopedMetaClassViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.Elements.ScopedMetaPropertyViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.MetaPropertyViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.MetaProxyViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.MetaProxyPropertyViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.MetaClassViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.MetaPropertyViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.ClassificationViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.Elements.QueryViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.Elements.ScopedQueryViewModel))]


    [KnownType(typeof(Modules.Graphs.ViewModels.ElementViewModel))]

    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.InstanceViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.Elements.PropertyViewModel))]

    [KnownType(typeof(Modules.Graphs.ViewModels.InputConnectorViewModel))]
    [KnownType(typeof(Modules.Graphs.ViewModels.OutputConnectorViewModel))]

    [KnownType(typeof(Modules.Graphs.ViewModels.ChildrenConnectorViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.ParentConnectorViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.ParentConnectorViewModel))]

    [KnownType(typeof(Modules.Graphs.ViewModels.ClassificationConnectorViewModel))]
    [KnownType(typeof(Modules.Graphs.ViewModels.DynamicClassificationConnectorViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.ApplicationConnectorViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.InfrastructureConnectorViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.DynamicInfrastructureConnectorViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.RootObjectsConnectorViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.DynamicRootObjectsConnectorViewModel))]

    [KnownType(typeof(Modules.Graphs.ViewModels.ConnectionViewModel))]
    [KnownType(typeof(Modules.ApplicationGraph.ViewModels.ScopeConnectionViewModel))]

    [KnownType(typeof(Modules.RelationInstanceGraph.ViewModels.Elements.RelationalInstanceViewModel))]
    [KnownType(typeof(Modules.RelationInstanceGraph.ViewModels.Connections.RelationInstanceConnectionViewModel))]
    [KnownType(typeof(Modules.RelationInstanceGraph.ViewModels.Connectors.ReverseRelationConnectorViewModel))]
    [KnownType(typeof(Modules.RelationInstanceGraph.ViewModels.Connectors.DynamicReverseRelationConnectorViewModel))]
    [KnownType(typeof(Modules.RelationInstanceGraph.ViewModels.Connectors.RelationConnectorViewModel))]
    [KnownType(typeof(Modules.InheritanceGraph.ViewModels.ClassificationConnectionViewModel))]


    [KnownType(typeof(Modules.OleDBModelImport.ViewModels.SettingViewModel))]
    [DataContract(IsReference = true)]
    public class ViewModelBase : ExtendedPropertyChangedBase, IInspectableObjectProvider
    {
        // Visible and enabled start true and the rest start false, matching the DefaultValue
        // attributes below. DataContractSerializer skips constructors and field initializers, so
        // on deserialization only the data members set these fields again.
        private bool _isVisible = true;
        private bool _isBusy = false;
        private bool _isSelected = false;
        private bool _isChanged = false;
        private bool _isNew = false;
        private bool _isDeleted = false;
        private bool _isEnabled = true;
        // Excluded from serialization; after deserialization it is null, and the getter rebuilds
        // it.
        [NonSerialized]
        private InspectableObject _inspectable=null;
        public ViewModelBase() { }
        #region Properties
        // Both return null here; subclasses override them to supply a display text or an editor
        // provider contract type.
        public virtual string DisplayText { get { return null; } }
        public virtual Type PropertyEditorBuilderProviderContractType { get { return null; } }
        public IInspectableObject InspectableObject
        {
            get
            {
                // Built on the first read from this instance's properties that
                // InspectableAttribute accepts, then cached, so later reads return the same
                // object.
                if (_inspectable == null)
                    _inspectable = new InspectableObjectBuilder().WithObjectProperties(this,
                        x => InspectableAttribute.IsInspectableProperty(x)).ToInspectableObject();
                return _inspectable;
            }
        }
        #endregion
        #region IViewModel implementation
        // Does nothing at this level; only overrides give it behavior.
        public virtual void Refresh() { }
        [DefaultValue(false)]
        [Browsable(false)]
        public virtual bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Notification is raised on every set, even when the value does not change.
                RaisePropertyChanged(() => IsSelected);
            }
        }


        [DefaultValue(false)]
        [Browsable(false)]
        public virtual bool IsChanged
        {
            get
            {
                // A new object always reports changed: with IsNew true, setting IsChanged to false
                // still reads back true.
                return _isChanged || IsNew;
            }
            set
            {
                _isChanged = value;
                RaisePropertyChanged(() => IsChanged);
            }
        }

        // Persisted as a data member, and the serializer assigns it through this setter, so both
        // notifications fire during deserialization; IsChanged itself is not persisted.
        [DefaultValue(false)]
        [Browsable(false)]
        [DataMember]
        public virtual bool IsNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
                RaisePropertyChanged(() => IsNew);
                // IsChanged is raised too because its getter depends on IsNew; without this,
                // bindings to IsChanged would keep a stale value.
                RaisePropertyChanged(()=>IsChanged);
            }
        }

        // Not virtual, so subclasses cannot change how visibility is stored or notified.
        [DefaultValue(true)]
        [Browsable(false)]
        [DataMember]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        }

        // Not a data member, so it is always false after deserialization.
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        [DefaultValue(false)]
        [Browsable(false)]
        public virtual bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                _isDeleted = value;
                RaisePropertyChanged(() => IsDeleted);
            }
        }

        // Unlike the other flags, it has no Browsable(false), so TypeDescriptor-based property
        // lists show it.
        [DefaultValue(true)]
        [DataMember]
        public virtual bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        // Fixed at false, with no setter or notification; subclasses set read-only state by
        // overriding this property.
        public virtual bool IsReadOnly { get { return false; } }
        #endregion
    }
    #endregion

}
