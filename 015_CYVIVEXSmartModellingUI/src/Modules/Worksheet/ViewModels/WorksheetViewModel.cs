using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Menu;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels
{
    /// <summary>
    /// A worksheet of the current project: a document that shows a situation (a set of smart
    /// models) through its elements. Edits are queued as changes (GlobalChangeLog) and reach the
    /// project when they are confirmed (Confirm command, MergeChanges of the project). Long-running
    /// work takes a busy token; when the last token is returned the worksheet is not busy anymore
    /// (OnNotBusyAnymore).
    /// </summary>
    public abstract class WorksheetViewModel : WPF.Gemini.Framework.Document, IProjectDependency, IHasContextMenu,
        ICommandHandler<ConfirmCommandDefinition>, ICommandHandler<ShowSettingsCommandDefinition>, ICommandHandler<AbortCommandDefinition>,
        ICommandHandler<ReleaseCommandDefinition>, ICommandHandler<ValidateReleaseCommandDefinition>
    {
        private readonly object _busyLock = new object();
        private readonly Dictionary<Guid, string> _busyTokens = new Dictionary<Guid, string>();
        private readonly ISmartModelCommand[] _externalCommands;
        private CancellationTokenSource _cancellation = new CancellationTokenSource();
        private SmartModelChangeLog _globalChangeLog = new SmartModelChangeLog(true);
        private Situation _situation;
        private string _worksheetName;
        private string _worksheetInfo;
        private bool _isDirty;
        private BindableCollection<ContextMenuViewModel> _commandList;

        protected WorksheetViewModel(string name, ISmartModelCommand[] externalCommands = null)
        {
            _externalCommands = externalCommands;
            WorksheetName = name;
        }

        #region Naming

        /// <summary>
        /// Name of new worksheets of this kind, e.g. "Application".
        /// </summary>
        protected virtual string DefaultName
        {
            get { return "Worksheet"; }
        }

        /// <summary>
        /// File extension of the worksheet kind, e.g. ".smapp".
        /// </summary>
        protected virtual string Extension
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The worksheet's name in the project, shown as the document title; without a name the
        /// kind's default name and extension are used.
        /// </summary>
        public string WorksheetName
        {
            get { return _worksheetName; }
            set
            {
                _worksheetName = string.IsNullOrWhiteSpace(value) ? DefaultName + Extension : value;
                UpdateDisplayName();
                NotifyOfPropertyChange(() => WorksheetName);
            }
        }

        /// <summary>
        /// Where the worksheet's content came from (e.g. the import that produced it).
        /// </summary>
        public string WorksheetInfo
        {
            get { return _worksheetInfo; }
            set
            {
                _worksheetInfo = value;
                NotifyOfPropertyChange(() => WorksheetInfo);
            }
        }

        private void UpdateDisplayName()
        {
            DisplayName = IsDirty ? _worksheetName + "*" : _worksheetName;
        }

        #endregion

        #region IProjectDependency

        public bool CloseWithoutAsking { get; set; }

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                if (_isDirty == value)
                    return;
                _isDirty = value;
                NotifyOfPropertyChange(() => IsDirty);
                UpdateDisplayName();
            }
        }

        #endregion

        #region Busy tokens and cancellation

        public bool IsBusy
        {
            get
            {
                lock (_busyLock)
                    return _busyTokens.Count > 0;
            }
        }

        /// <summary>
        /// Marks the start of a task; the studio's progress shows its description until the token
        /// is removed.
        /// </summary>
        public Guid AddBusyToken(string description)
        {
            var token = Guid.NewGuid();
            lock (_busyLock)
                _busyTokens.Add(token, description);
            SmartModelerUIService.PostBusyToken(token, description);
            NotifyOfPropertyChange(() => IsBusy);
            return token;
        }

        public void RemoveBusyToken(Guid token)
        {
            bool notBusyAnymore;
            lock (_busyLock)
                notBusyAnymore = _busyTokens.Remove(token) && _busyTokens.Count == 0;
            SmartModelerUIService.RemoveBusyToken(token);
            NotifyOfPropertyChange(() => IsBusy);
            if (notBusyAnymore)
                OnNotBusyAnymore();
        }

        /// <summary>
        /// Called when the last busy token was removed.
        /// </summary>
        protected virtual void OnNotBusyAnymore()
        {
        }

        /// <summary>
        /// The token the worksheet's running tasks watch; it is cancelled when the worksheet
        /// closes.
        /// </summary>
        public CancellationToken FetchCancellationToken()
        {
            return _cancellation.Token;
        }

        /// <summary>
        /// Reports a failed background task to the user.
        /// </summary>
        protected void HandleException(Exception ex, string taskName)
        {
            if (ex is OperationCanceledException)
                SmartModelerUIService.PostOutputMessage(this, string.Format("{0} cancelled", taskName));
            else
                SmartModelerUIService.PostSmartMessage(this, string.Format("{0}: {1}", taskName, ex.Message), SmartModelerUIService.SmartMessageItemType.Error, ex);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                _cancellation.Cancel();
                _cancellation = new CancellationTokenSource();
            }
        }

        void ICommandHandler<AbortCommandDefinition>.Update(Command command)
        {
            command.Enabled = IsBusy;
        }

        /// <summary>
        /// Asks to cancel the running tasks (the busy tokens' descriptions); when accepted, the token
        /// they watch is cancelled and a new one handed out.
        /// </summary>
        Task ICommandHandler<AbortCommandDefinition>.Run(Command command)
        {
            List<string> tasks;
            lock (_busyLock)
                tasks = _busyTokens.Values.ToList();
            Coroutine.BeginExecute(new List<IResult> { new CancelCriticalTasksResult(tasks) }.GetEnumerator(), null, (o, e) =>
            {
                if (!e.WasCancelled)
                {
                    _cancellation.Cancel();
                    _cancellation = new CancellationTokenSource();
                }
            });
            return TaskUtility.Completed;
        }

        #endregion

        #region Release

        private const string NotReleased = "not in the environment, not released";

        private static SmartModelProvider Provider
        {
            get { return CommonAccess.GetSmartModelProvider(SmartModelerObjectService.CYVIVEXEnvironment); }
        }

        /// <summary>
        /// The worksheet's models (with their classes' own property links and the links' properties)
        /// and the environment's objects they stand for (null for a model the environment has not),
        /// in release order: classes before their derived classes, the links last.
        /// </summary>
        private List<KeyValuePair<SMObject, BaseClass>> FindReleaseTargets()
        {
            var models = Situation.AllModels.ThreadsafeCopy();
            var links = models.OfType<SMMetaClass>().SelectMany(mc => mc.MetaProperties.ThreadsafeCopy()).Where(l => !l.IsInherited).ToList();
            return models.Concat(links).Concat(links.Select(l => l.MetaProperty)).Where(m => m != null).GroupBy(m => m.UBIKID).Select(g => g.First())
                .Concat(Situation.Deleted.ThreadsafeCopy()).OrderBy(ReleaseOrder)
                .Select(m => new KeyValuePair<SMObject, BaseClass>(m, Provider.FindCYVIVEXObject(m))).ToList();
        }

        private static int ReleaseOrder(SMObject model)
        {
            if (model is SMMetaClass2MetaProperty)
                return int.MaxValue;
            int depth = 0;
            for (var parent = (model as SMMetaClass)?.Parent; parent != null && depth < short.MaxValue; parent = parent.Parent)
                depth++;
            return depth;
        }

        private static bool IsChangedAgainst(SMObject model, BaseClass target)
        {
            return model.Deleted || model.Name != target.Name || model.Description != target.Description || model.Namespace != target.Namespace;
        }

        /// <summary>
        /// What a release does with the model: delete or update the environment's object, create a
        /// new meta class (under its parent) or meta property, assign a property to a class; null
        /// for nothing to do.
        /// </summary>
        private static string ReleaseActionOf(SMObject model, BaseClass target)
        {
            if (target != null)
                return IsChangedAgainst(model, target) ? (model.Deleted ? "delete" : "update") : null;
            var link = model as SMMetaClass2MetaProperty;
            if (model.Deleted || link != null && (link.MetaClass == null || link.MetaProperty == null))
                return null;
            if (link != null)
            {
                var metaClass = Provider.FindCYVIVEXObject(link.MetaClass) as MetaClass;
                bool assigned = metaClass != null && metaClass.AllMetaProperties.Any(mp => mp.UID == link.MetaProperty.UBIKID);
                return assigned ? null : "assign to " + link.MetaClass.DisplayText;
            }
            var newClass = model as SMMetaClass;
            if (newClass != null ? newClass.Parent != null && !(newClass is SMMetaProxy) : model is SMMetaProperty && !(model is SMMetaProxyProperty))
                return "create";
            return NotReleased;
        }

        /// <summary>
        /// Creates the model's object: a meta class as a derivate of its parent's object, a meta
        /// property from the environment's customized meta property class, typed as the model.
        /// </summary>
        private static BaseClass CreateKernelObject(SMObject model)
        {
            var newClass = model as SMMetaClass;
            if (newClass != null)
                return (Provider.FindCYVIVEXObject(newClass.Parent) as MetaClass)?.CreateNewDerivate(model.UBIKID);
            MetaClass metaPropertyClass;
            if (!SmartModelerObjectService.CYVIVEXEnvironment.TryGetCustomizedSystemObject(SystemObjects.CUSTOM_METAPROPERTY, out metaPropertyClass))
                return null;
            var metaProperty = metaPropertyClass.CreateNewInstance(model.UBIKID, true) as MetaProperty;
            if (metaProperty != null && ((SMMetaProperty)model).DataType != null)
                metaProperty.TrySetValue(SystemStrings.TYPE, (int)((SMMetaProperty)model).DataType.CYVIVEXValue);
            return metaProperty;
        }

        /// <summary>
        /// Assigns the link's property to its class and saves the class.
        /// </summary>
        private static bool Assign(SMMetaClass2MetaProperty link)
        {
            var metaClass = Provider.FindCYVIVEXObject(link.MetaClass) as MetaClass;
            var metaProperty = Provider.FindCYVIVEXObject(link.MetaProperty) as MetaProperty;
            return metaClass != null && metaProperty != null && metaClass.AddMetaProperty(metaProperty) && metaClass.Save();
        }

        private void UpdateRelease(Command command)
        {
            command.Enabled = SmartModelerObjectService.CYVIVEXEnvironment != null && !IsBusy && Situation.AllModels.Count + Situation.Deleted.Count > 0;
        }

        void ICommandHandler<ValidateReleaseCommandDefinition>.Update(Command command)
        {
            UpdateRelease(command);
        }

        /// <summary>
        /// Writes to the output what a release would do with each model (see ReleaseActionOf).
        /// </summary>
        Task ICommandHandler<ValidateReleaseCommandDefinition>.Run(Command command)
        {
            return Task.Run(() =>
            {
                var token = AddBusyToken("Preview Release");
                try
                {
                    foreach (var target in FindReleaseTargets())
                    {
                        string action = ReleaseActionOf(target.Key, target.Value);
                        if (action != null)
                            SmartModelerUIService.PostOutputMessage(this, string.Format("{0}: {1}", target.Key.DisplayText, action));
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex, "Preview Release");
                }
                finally
                {
                    RemoveBusyToken(token);
                }
            });
        }

        void ICommandHandler<ReleaseCommandDefinition>.Update(Command command)
        {
            UpdateRelease(command);
        }

        /// <summary>
        /// Releases the worksheet's models to the environment: the objects of deleted models are
        /// deleted, new meta classes and meta properties created, the others take the models' names,
        /// descriptions and namespaces and are saved; then the classes' new property links are
        /// assigned. Each result is written to the output.
        /// </summary>
        Task ICommandHandler<ReleaseCommandDefinition>.Run(Command command)
        {
            return Task.Run(() =>
            {
                var token = AddBusyToken("Release");
                try
                {
                    foreach (var target in FindReleaseTargets())
                    {
                        FetchCancellationToken().ThrowIfCancellationRequested();
                        SMObject model = target.Key;
                        BaseClass kernelObject = target.Value;
                        string action = ReleaseActionOf(model, kernelObject);
                        if (action == NotReleased)
                            SmartModelerUIService.PostOutputMessage(this, string.Format("{0}: {1}", model.DisplayText, action));
                        if (action == null || action == NotReleased)
                            continue;
                        bool released;
                        if (model is SMMetaClass2MetaProperty)
                            released = Assign((SMMetaClass2MetaProperty)model);
                        else if (model.Deleted)
                            released = kernelObject.Delete();
                        else if ((kernelObject = kernelObject ?? CreateKernelObject(model)) == null)
                            released = false;
                        else
                        {
                            kernelObject.Name = model.Name;
                            kernelObject.Description = model.Description;
                            kernelObject.Namespace = model.Namespace;
                            released = kernelObject.Save();
                        }
                        string result = released ? "released" : "release failed";
                        SmartModelerUIService.PostOutputMessage(this, string.Format("{0}: {1} ({2})", model.DisplayText, result, action));
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex, "Release");
                }
                finally
                {
                    RemoveBusyToken(token);
                }
            });
        }

        #endregion

        #region Situation and changes

        /// <summary>
        /// The models the worksheet shows.
        /// </summary>
        [Inspectable(InspectableAttribute.AccessLevel.READ)]
        public Situation Situation
        {
            get { return _situation ?? (_situation = new Situation()); }
            set
            {
                _situation = value;
                NotifyOfPropertyChange(() => Situation);
            }
        }

        /// <summary>
        /// The changes made in the worksheet since they were last confirmed.
        /// </summary>
        [Inspectable(InspectableAttribute.AccessLevel.READ)]
        public SmartModelChangeLog GlobalChangeLog
        {
            get { return _globalChangeLog; }
        }

        /// <summary>
        /// Shows the models of the situation in the worksheet.
        /// </summary>
        public abstract Task ShowSituation(Situation situation, Source primarySource, CancellationToken? cancelToken, string situationInfo = null);

        /// <summary>
        /// Another document changed models this worksheet may show.
        /// </summary>
        public virtual Task OnSituationUpdate(WPF.Gemini.Framework.Document sender, Situation s, CancellationToken? cancelToken)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// The model already held by the worksheet's situation that stands for the same object as
        /// the descriptor, or null.
        /// </summary>
        public SMObject TryGetAlreadyLoadedModelFromSituation(SMObject descriptor)
        {
            if (descriptor == null)
                return null;
            return Situation.AllModels.ThreadsafeCopy().FirstOrDefault(m => m.SoftEquals(descriptor));
        }

        /// <summary>
        /// Puts a model (new to the worksheet) into its situation.
        /// </summary>
        public void AddSmartModel(SMObject model)
        {
            QueueChange(model, Added.Instance, true);
        }

        /// <summary>
        /// Takes the model out of the worksheet's situation; the model itself is not deleted.
        /// </summary>
        public void ShallowRemoveSmartModel(SMObject model)
        {
            if (model == null)
                return;
            lock (Situation.AllModels.SyncRoot)
                Situation.AllModels.RemoveAll(m => m.SoftEquals(model));
            GlobalChangeLog.Add(model, Removed.Instance);
            IsDirty = true;
        }

        /// <summary>
        /// A model shown in the worksheet changed.
        /// </summary>
        public void OnSmartModelChanged(SMObject model, ISpecificChange change)
        {
            QueueChange(model, change, true);
        }

        public void QueueChange(SMObject model, ISpecificChange change, bool forceEvent)
        {
            QueueChanges(new SmartModelChangeLog(true) { new SmartModelChange(model, change) }, forceEvent);
        }

        /// <summary>
        /// Records the changes for the next confirmation. With forceEvent or applyToModel the
        /// worksheet's own situation takes them over at once (added models are put in, once per
        /// object, removed ones taken out); forceEvent also announces the changed log at once.
        /// </summary>
        public void QueueChanges(SmartModelChangeLog changes, bool forceEvent = false, bool applyToModel = false)
        {
            if (changes == null || changes.Count == 0)
                return;
            lock (GlobalChangeLog)
                GlobalChangeLog.AddRange(changes);
            if (forceEvent || applyToModel)
            {
                var models = Situation.AllModels;
                lock (models.SyncRoot)
                {
                    foreach (var change in changes.Where(c => c.SmartModel != null))
                    {
                        if (change.Change is Added)
                        {
                            if (!models.Any(m => m.SoftEquals(change.SmartModel)))
                                models.Add(change.SmartModel);
                        }
                        else if (change.Change is Removed)
                            models.RemoveAll(m => m.SoftEquals(change.SmartModel));
                    }
                }
            }
            IsDirty = true;
            if (forceEvent)
                NotifyOfPropertyChange(() => GlobalChangeLog);
        }

        /// <summary>
        /// Which models the worksheet kind takes from a situation.
        /// </summary>
        public virtual Predicate<SMObject> GetFilterPredicate()
        {
            return model => model != null;
        }

        #endregion

        #region Elements

        /// <summary>
        /// Replaces the worksheet's elements (e.g. read back from the project).
        /// </summary>
        public abstract Task SetElements(ICollection<ViewModelBase> value);

        /// <summary>
        /// The worksheet's elements, as the project keeps them.
        /// </summary>
        public abstract List<ViewModelBase> GetElements();

        /// <summary>
        /// A new empty worksheet of the same kind with the given title.
        /// </summary>
        protected virtual WorksheetViewModel GetNewWorksheetInstance(string title)
        {
            return null;
        }

        #endregion

        #region Project

        /// <summary>
        /// Saves the worksheet into the current project.
        /// </summary>
        public async Task Save()
        {
            var project = SmartModelerUIService.CurrentProject;
            if (project == null)
                return;
            await project.AddAsync(this);
            IsDirty = false;
        }

        /// <summary>
        /// Called after the worksheet's changes were merged into the project.
        /// </summary>
        public virtual void OnConfirmed()
        {
            lock (GlobalChangeLog)
                GlobalChangeLog.Clear();
        }

        void ICommandHandler<ConfirmCommandDefinition>.Update(Command command)
        {
            command.Enabled = SmartModelerUIService.CurrentProject != null && !IsBusy && GlobalChangeLog.Count > 0;
        }

        async Task ICommandHandler<ConfirmCommandDefinition>.Run(Command command)
        {
            var project = SmartModelerUIService.CurrentProject;
            if (project == null)
                return;
            var token = AddBusyToken("Confirm");
            try
            {
                await project.MergeChanges(FetchCancellationToken(), this);
                OnConfirmed();
            }
            catch (Exception ex)
            {
                HandleException(ex, "Confirm");
            }
            finally
            {
                RemoveBusyToken(token);
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Opens the settings page of the worksheet kind.
        /// </summary>
        protected virtual void OnSettingsRequested()
        {
            SmartModelerUIService.NavigateToSettings(null);
        }

        void ICommandHandler<ShowSettingsCommandDefinition>.Update(Command command)
        {
            command.Enabled = true;
        }

        Task ICommandHandler<ShowSettingsCommandDefinition>.Run(Command command)
        {
            OnSettingsRequested();
            return Task.FromResult(0);
        }

        #endregion

        #region IHasContextMenu

        /// <summary>
        /// The worksheet's commands (its command handlers and the external commands it was given).
        /// </summary>
        public BindableCollection<ContextMenuViewModel> CommandList
        {
            get { return _commandList ?? (_commandList = SmartModelerUIService.GetContextCommands(GetType(), _externalCommands)); }
            set
            {
                _commandList = value;
                NotifyOfPropertyChange(() => CommandList);
            }
        }

        #endregion

        public override void CanClose(Action<bool> callback)
        {
            if (CloseWithoutAsking)
                callback(true);
            else
                Coroutine.BeginExecute(new List<IResult> { new DocumentCloseResult(IsDirty, DisplayName) }.GetEnumerator(), null, (o, e) => callback(!e.WasCancelled));
        }
    }
}
