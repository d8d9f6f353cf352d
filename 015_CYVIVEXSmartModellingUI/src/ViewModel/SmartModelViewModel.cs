using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    /// <summary>
    /// A graph element that shows one smart model, loaded from a source (the environment, the
    /// project, ...). Its name, description and namespace are the model's; edits of the model are
    /// reported to the worksheet as changes (FireChanged). Details of the model are loaded from its
    /// source on demand (LoadDetails).
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class SmartModelViewModel : ElementViewModel, ISmartModelViewModel
    {
        private SMObject _smartModel;
        private Source _source = Source.UNKNOWN;

        protected SmartModelViewModel()
        {
        }

        protected SmartModelViewModel(Source source, WorksheetViewModel worksheet, double x, double y)
            : base(worksheet, x, y)
        {
            _source = source;
        }

        #region Model

        [DataMember]
        public SMObject SmartModel
        {
            get { return _smartModel; }
            set
            {
                _smartModel = value;
                OnSmartModelChanged();
            }
        }

        /// <summary>
        /// Called when another model was set; re-announces the shown values.
        /// </summary>
        protected virtual void OnSmartModelChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Where the model was loaded from. A changed source reloads the model's details from
        /// there.
        /// </summary>
        [DataMember]
        public Source Source
        {
            get { return _source; }
            set
            {
                if (_source == value)
                    return;
                _source = value;
                NotifyOfPropertyChange(() => Source);
                var worksheet = Worksheet;
                LoadDetails(null, worksheet != null ? worksheet.FetchCancellationToken() : null, false, true);
            }
        }

        /// <summary>
        /// Takes over the source without loading the details from it again.
        /// </summary>
        public void SetSourceWithoutReloadingDetails(Source source)
        {
            _source = source;
            NotifyOfPropertyChange(() => Source);
        }

        /// <summary>
        /// Whether the worksheet shows the model's dependencies (children, connections) once its
        /// details are loaded.
        /// </summary>
        public bool ResolveDependencies { get; set; }

        /// <summary>
        /// Whether the dependencies are shown even for models the program (not the user) put on the
        /// worksheet.
        /// </summary>
        public virtual bool AlwaysResolveDependencies
        {
            get { return false; }
        }

        public override string DisplayText
        {
            get { return SmartModel?.DisplayText; }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Common")]
        public override string Name
        {
            get { return SmartModel != null ? SmartModel.Name : base.Name; }
            set
            {
                if (SmartModel == null)
                {
                    base.Name = value;
                    return;
                }
                if (SmartModel.Name == value)
                    return;
                SmartModel.Name = value;
                FireChanged(() => Name);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Common")]
        public virtual string Description
        {
            get { return SmartModel?.Description; }
            set
            {
                if (SmartModel == null || SmartModel.Description == value)
                    return;
                SmartModel.Description = value;
                FireChanged(() => Description);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Common")]
        public virtual string Namespace
        {
            get { return SmartModel?.Namespace; }
            set
            {
                if (SmartModel == null || SmartModel.Namespace == value)
                    return;
                SmartModel.Namespace = value;
                FireChanged(() => Namespace);
            }
        }

        /// <summary>
        /// The model's descriptions per language, for editing.
        /// </summary>
        public MultiLanguageValue Descriptions
        {
            get { return new MultiLanguageValue(this); }
        }

        public override bool IsDeleted
        {
            get { return SmartModel != null ? SmartModel.Deleted : base.IsDeleted; }
            set
            {
                if (SmartModel != null)
                    SmartModel.Deleted = value;
                base.IsDeleted = value;
            }
        }

        /// <summary>
        /// Both show models that stand for the same object.
        /// </summary>
        public bool SoftEquals(SmartModelViewModel other)
        {
            return other != null && SmartModel != null && SmartModel.SoftEquals(other.SmartModel);
        }

        #endregion

        #region Changes

        /// <summary>
        /// A property of the model was set: announces it and reports the value change.
        /// </summary>
        protected void FireChanged<T>(Expression<Func<T>> property)
        {
            NotifyOfPropertyChange(property);
            FireChanged(PropertyValueSet.Instance);
        }

        /// <summary>
        /// Reports a change of the model to the worksheet; the worksheet is dirty then.
        /// </summary>
        protected virtual void FireChanged(ISpecificChange change)
        {
            IsChanged = true;
            Worksheet?.OnSmartModelChanged(SmartModel, change);
        }

        /// <summary>
        /// The worksheet's changes were confirmed into the project.
        /// </summary>
        public virtual void OnSavedToProject()
        {
            IsNew = false;
            IsChanged = false;
            if (Source == Source.UNKNOWN || Source == Source.LOCAL)
                SetSourceWithoutReloadingDetails(Source.PROJECT);
        }

        public override void Refresh()
        {
            base.Refresh();
            NotifyOfPropertyChange(() => SmartModel);
            NotifyOfPropertyChange(() => Name);
            NotifyOfPropertyChange(() => Description);
            NotifyOfPropertyChange(() => Namespace);
            NotifyOfPropertyChange(() => DisplayText);
        }

        #endregion

        #region Loading

        /// <summary>
        /// Loads the model's details from its source (only when they are missing, or always with
        /// forceLoad), with loadExtendedDetails also the models it depends on, and hands the
        /// recorded changes to postLoadAction.
        /// </summary>
        public async Task LoadDetails(Action<ISmartModelViewModel, SmartModelChangeLog, CancellationToken?> postLoadAction, CancellationToken? cancelToken, bool loadExtendedDetails = false, bool forceLoad = false)
        {
            var worksheet = Worksheet;
            Guid? busyToken = worksheet?.AddBusyToken("Load details: " + Name);
            IsBusy = true;
            try
            {
                var changes = new SmartModelChangeLog(true);
                await Task.Run(() =>
                {
                    cancelToken?.ThrowIfCancellationRequested();
                    var model = SmartModel;
                    if (model != null && (forceLoad || !model.AreDirectDependenciesSpecified))
                    {
                        var loaded = SmartModelerObjectService.LoadDetails(model, Source);
                        if (loaded != null && !ReferenceEquals(loaded, model))
                            SmartModel = loaded;
                    }
                });
                cancelToken?.ThrowIfCancellationRequested();
                if (loadExtendedDetails && SmartModel != null && (forceLoad || !SmartModel.AreExtendedDetailsSpecified))
                    await InternalLoadExtendedDetails(changes, cancelToken);
                Refresh();
                postLoadAction?.Invoke(this, changes, cancelToken);
            }
            finally
            {
                IsBusy = false;
                if (busyToken.HasValue)
                    worksheet.RemoveBusyToken(busyToken.Value);
            }
        }

        /// <summary>
        /// Loads the models the model depends on; the subclasses record them in changes.
        /// </summary>
        protected virtual Task InternalLoadExtendedDetails(SmartModelChangeLog changes, CancellationToken? cancelToken)
        {
            cancelToken?.ThrowIfCancellationRequested();
            if (SmartModel != null)
                SmartModel.AreExtendedDetailsSpecified = true;
            return Task.FromResult(0);
        }

        #endregion

        public override string TypeDescription
        {
            get { return SmartModel != null ? SmartModel.GetType().Name.Substring(2) : base.TypeDescription; }
        }
    }
}
