/*
 * Inspector editor for choosing which meta property of a scope connection's child base meta class
 * serves as the link. The candidates are the properties whose data type is the kernel's SMObject
 * type. They are built lazily into a bindable collection and exposed as a collection view.
 * Choosing a candidate writes it back to the owning ScopeConnectionViewModel and queues a definite
 * change log on the worksheet of the connection's source element. Initialize must run first, so
 * that a change to the connection's scoped model or relation flag resets the cached list and
 * selection through Clear.
 */
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using Caliburn.Micro;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using Kernel = CYVIVEX.Kernel;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    public class ScopeConnectionLinkPropertyEditorViewModel : EditorBase<SMMetaProperty>, ILabelledInspector
    {
        #region Fields

        private PickerItemViewModel _linkProperty;

        #endregion

        #region Accessors

        /// <summary>
        /// The connection being edited is the owner of the bound property; this is null when the
        /// owner is of another type.
        /// </summary>
        public ScopeConnectionViewModel Context => BoundPropertyDescriptor.PropertyOwner as ScopeConnectionViewModel;

        /// <summary>
        /// With no connection the editor counts as applicable; otherwise it applies only while the
        /// connection does not use a relation.
        /// </summary>
        public bool IsApplicable => Context != null ? !Context.UsesRelation : true;

        #endregion

        #region Initialize

        public void Initialize()
        {
            // Dereferences Context, so this needs a bound ScopeConnectionViewModel owner or it
            // throws a NullReferenceException.
            Context.PropertyChanged += Context_PropertyChanged;
        }
        #endregion

        #region Event Handlers

        private void Context_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new scoped model or a switch of UsesRelation changes which properties are valid
            // candidates, so the cached list and selection are dropped.
            if (e?.PropertyName == nameof(ScopeConnectionViewModel.ScopedConnectionSmartModel) || e?.PropertyName == nameof(ScopeConnectionViewModel.UsesRelation))
            {
                Clear();
            }
        }

        #endregion

        #region CurrentObject

        public PickerItemViewModel CurrentLinkProperty
        {
            get
            {
                // Lazily re-derives the selection by matching the connection's stored link
                // property against the candidates. It relies on PossibleLinkPropertiesView having
                // built _bcLinkProperties.
                return _linkProperty ?? (_linkProperty = _bcLinkProperties.FirstOrDefault(m => m.SmartModel.SoftEquals(Context?.ScopedLinkMetaProperty)));
            }

            set
            {
                if (value != _linkProperty)
                {
                    // Without a connection the choice is not stored, but listeners are still told
                    // to re-read the properties.
                    if (Context != null)
                    {
                        _linkProperty = value;
                        Commit();
                    }
                    Refresh();
                }
            }
        }

        public void Commit()
        {
            // Writes the choice to the connection and then drops the cached choice, so the next
            // read re-matches against the value the connection now holds.
            Context.ScopedLinkMetaProperty = _linkProperty?.SmartModel as SMMetaProperty;
            _linkProperty = null;

            // The log records the connection's scoped model with the dependency set and is queued
            // on the worksheet of the connection's From element, with both flags passed as true.
            SmartModelChangeLog changeLog = new SmartModelChangeLog(isDefinite: true);
            changeLog.Add(Context.ScopedConnectionSmartModel, DependencySet.Instance);

            Context.From.Element.Worksheet.QueueChanges(changeLog, true, true);
        }
        #endregion

        #region ResetSelection

        public void ResetSelection()
        {
            Clear();
        }

        #endregion

        #region Clear

        public void Clear()
        {
            // Drops the selection, the candidates and the view together, so the next read of
            // PossibleLinkPropertiesView rebuilds them for the current connection.
            _linkProperty = null;
            _bcLinkProperties = null;
            _cvLinkProperties = null;
            Refresh();
        }

        #endregion

        #region PossibleLinkPropertiesView

        private BindableCollection<PickerItemViewModel> _bcLinkProperties = null;
        private ICollectionView _cvLinkProperties = null;

        public ICollectionView PossibleLinkPropertiesView
        {
            get
            {
                // Built only after a Clear or on first use; the default view of the new collection
                // replaces any earlier view.
                if (_bcLinkProperties == null)
                {
                    _bcLinkProperties = new BindableCollection<PickerItemViewModel>();
                    _cvLinkProperties = CollectionViewSource.GetDefaultView(_bcLinkProperties);

                    // A base meta class exists only when the connection's child model is an
                    // SMScopedMetaClass; otherwise the list stays empty.
                    SMMetaClass baseMetaClass = (Context?.ChildSmartModel() as SMScopedMetaClass)?.SMObject;

                    if (baseMetaClass != null)
                    {
                        foreach (SMMetaClass2MetaProperty mc2mp in baseMetaClass.AllMetaProperties())
                        {
                            SMMetaProperty metaProperty = mc2mp.MetaProperty;

                            // A property is a candidate only when its data type value equals the
                            // kernel's SMObject property type. Insert(0) puts each later match
                            // ahead of earlier ones, so the list is in the reverse of
                            // AllMetaProperties order.
                            if (Kernel.PropertyTypes.SMObject.Equals(metaProperty.DataType?.CYVIVEXValue))
                            {
                                _bcLinkProperties.Insert(0, new PickerItemViewModel(metaProperty, Source.UNKNOWN));
                            }
                        }
                    }
                    _cvLinkProperties.Refresh();
                }
                return _cvLinkProperties;
            }
        }

        #endregion

        #region Refresh
        /// <summary>
        /// Raises change notifications only; this does not clear any cache.
        /// </summary>
        public override void Refresh()
        {
            NotifyOfPropertyChange(() => IsApplicable);
            NotifyOfPropertyChange(() => PossibleLinkPropertiesView);
            // Raised after PossibleLinkPropertiesView so that, when listeners re-read this
            // property, the candidate list the getter searches has already been rebuilt.
            NotifyOfPropertyChange(() => CurrentLinkProperty);
        }
        #endregion
    }
}
