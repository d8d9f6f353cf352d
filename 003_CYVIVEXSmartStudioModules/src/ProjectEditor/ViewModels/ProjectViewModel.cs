using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Services;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Organization;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.Commands;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels
{
	/// <summary>
	/// The open project (.smp) as a document: the Project (its situation and worksheets) kept in
	/// a DataContract file. New and Load make it the current project of SmartModelerObjectService
	/// and SmartModelerUIService; worksheets are saved into it (AddAsync) and their confirmed
	/// changes merged into its situation (MergeChanges).
	/// </summary>
	public class ProjectViewModel : PersistedDocument, IProjectViewModule, ICommandHandler<MergeAndReleaseCommandDefinition>
	{
		private Project _project;
		private readonly BindableCollection<IWorksheet> _worksheets = new BindableCollection<IWorksheet>();

		public Project Project
		{
			get { return _project; }
		}

		public string ProjectName
		{
			get { return _project != null ? _project.Name : null; }
		}

		/// <summary>
		/// The project's worksheets as the project view lists them.
		/// </summary>
		public BindableCollection<IWorksheet> Worksheets
		{
			get { return _worksheets; }
		}

		/// <summary>
		/// Set before closing to skip the close prompts.
		/// </summary>
		public bool CloseWithoutAsking { get; set; }

		#region PersistedDocument

		protected override Task DoNew()
		{
			SetProject(new Project { Name = Path.GetFileNameWithoutExtension(FileName) });
			return TaskUtility.Completed;
		}

		protected override Task DoLoad(string filePath)
		{
			Project project;
			using (var stream = File.OpenRead(filePath))
				project = (Project)CreateSerializer().ReadObject(stream);
			SetProject(project);
			return TaskUtility.Completed;
		}

		protected override Task DoSave(string filePath)
		{
			using (var writer = XmlWriter.Create(filePath, new XmlWriterSettings { Indent = true }))
				CreateSerializer().WriteObject(writer, _project);
			return TaskUtility.Completed;
		}

		private static DataContractSerializer CreateSerializer()
		{
			return new DataContractSerializer(typeof(Project));
		}

		private void SetProject(Project project)
		{
			_project = project;
			_worksheets.Clear();
			_worksheets.AddRange(project.AllWorksheets);
			NotifyOfPropertyChange(() => Project);
			NotifyOfPropertyChange(() => ProjectName);
			SmartModelerObjectService.CurrentProject = project;
			SmartModelerUIService.CurrentProject = this;
		}

		#endregion

		#region Worksheets

		/// <summary>
		/// The open worksheet document of the worksheet (same name and kind), or null.
		/// </summary>
		public WorksheetViewModel GetViewModelFromWorksheet(IWorksheet worksheet)
		{
			return IoC.Get<IShell>().Documents.OfType<WorksheetViewModel>()
				.FirstOrDefault(vm => vm.WorksheetName == worksheet.Name && vm.GetType().FullName == worksheet.Type);
		}

		public bool Contains(string name, Type type)
		{
			return _worksheets.Any(w => w.Name == name && w.Type == type.FullName);
		}

		/// <summary>
		/// Stores the worksheet's content (its elements and situation) in the project, in place of
		/// an earlier copy of the same worksheet, and writes the project file.
		/// </summary>
		public Task AddAsync(WorksheetViewModel worksheetViewModel)
		{
			var worksheet = new Worksheet
			{
				Name = worksheetViewModel.WorksheetName,
				Type = worksheetViewModel.GetType().FullName,
				ViewModels = worksheetViewModel.GetElements(),
				Situation = worksheetViewModel.Situation
			};
			_worksheets.Remove(worksheet);
			_project.AllWorksheets.Remove(worksheet);
			_worksheets.Add(worksheet);
			_project.AllWorksheets.Add(worksheet);
			return Save(FilePath);
		}

		/// <summary>
		/// Opens the worksheet's document (a new one of its kind, given its stored content, when
		/// none is open).
		/// </summary>
		public async Task OpenWorksheet(IWorksheet worksheet)
		{
			WorksheetViewModel viewModel = GetViewModelFromWorksheet(worksheet);
			if (viewModel == null)
			{
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(worksheet.Type)).First(t => t != null);
				viewModel = (WorksheetViewModel)IoC.GetInstance(type, null);
				WorksheetContent content = worksheet.GetWorksheetContent();
				viewModel.WorksheetName = worksheet.Name;
				viewModel.Situation = content.Situation;
				await viewModel.SetElements(content.ViewModels);
			}
			IoC.Get<IShell>().OpenDocument(viewModel);
		}

		/// <summary>
		/// Removes the worksheet from the project once the user confirms (RemoveWorksheetResult), as an action
		/// of the project document's undo/redo manager.
		/// </summary>
		public void RemoveWorksheet(IWorksheet worksheet)
		{
			Coroutine.BeginExecute(new List<IResult> { new RemoveWorksheetResult(worksheet) }.GetEnumerator(), null, (o, e) =>
			{
				if (e.WasCancelled)
					return;
				UndoRedoManager.ExecuteAction(new Actions.RemoveWorksheet(this, worksheet));
				IsDirty = true;
			});
		}

		public Task RemoveAsync(string name, Type type)
		{
			var worksheet = _worksheets.FirstOrDefault(w => w.Name == name && w.Type == type.FullName);
			if (worksheet != null)
			{
				_worksheets.Remove(worksheet);
				_project.AllWorksheets.Remove(worksheet);
				IsDirty = true;
			}
			return TaskUtility.Completed;
		}

		#endregion

		#region Situation

		/// <summary>
		/// Merges the worksheet's models (added and deleted) into the project's situation.
		/// </summary>
		public Task MergeChanges(CancellationToken? cancelToken, WorksheetViewModel worksheetViewModel)
		{
			cancelToken?.ThrowIfCancellationRequested();
			SmartModelMerger.Merge(worksheetViewModel.Situation, _project.Situation);
			IsDirty = true;
			return TaskUtility.Completed;
		}

		public SMObject TryGetAlreadyLoadedModelFromSituation(SMObject descriptor)
		{
			if (descriptor == null)
				return null;
			return _project.Situation.AllModels.ThreadsafeCopy().FirstOrDefault(m => m.SoftEquals(descriptor));
		}

		/// <summary>
		/// The model library keeps no link from a relation instance to the instances it joins, so
		/// the relation instances of a subject cannot be told from the situation.
		/// </summary>
		public SMCollection<SMRelationInstance> GetRelationInstances(SMInstance subject)
		{
			throw new NotSupportedException("Relation instances hold no link to their subject.");
		}

		public SMCollection<SMInstance> GetInstances(SMMetaClass smartModel)
		{
			return new SMCollection<SMInstance>(_project.Situation.AllModels.ThreadsafeCopy().OfType<SMInstance>()
				.Where(i => i.MetaClass != null && i.MetaClass.SoftEquals(smartModel)));
		}

		public SMCollection<SMMetaClass> GetDerivates(SMMetaClass smartModel)
		{
			return new SMCollection<SMMetaClass>(_project.Situation.AllModels.ThreadsafeCopy().OfType<SMMetaClass>()
				.Where(c => c.Parent != null && c.Parent.SoftEquals(smartModel)));
		}

		#endregion

		#region Merge and release

		void ICommandHandler<MergeAndReleaseCommandDefinition>.Update(Command command)
		{
			command.Enabled = SmartModelerObjectService.CYVIVEXEnvironment != null;
		}

		/// <summary>
		/// After the user confirms (ReleaseResult), every open worksheet's changes are merged into the
		/// project and the worksheet is released to the environment through its own Release handler.
		/// </summary>
		Task ICommandHandler<MergeAndReleaseCommandDefinition>.Run(Command command)
		{
			Coroutine.BeginExecute(new List<IResult> { new ReleaseResult(this, true) }.GetEnumerator(), null, async (o, e) =>
			{
				if (e.WasCancelled)
					return;
				var release = IoC.Get<ICommandService>().GetCommand(IoC.Get<ICommandService>().GetCommandDefinition(typeof(ReleaseCommandDefinition)));
				foreach (WorksheetViewModel worksheet in IoC.Get<IShell>().Documents.OfType<WorksheetViewModel>().ToList())
				{
					await MergeChanges(null, worksheet);
					worksheet.OnConfirmed();
					var handler = worksheet as ICommandHandler<ReleaseCommandDefinition>;
					if (handler != null)
						await handler.Run(release);
				}
			});
			return TaskUtility.Completed;
		}

		#endregion

		/// <summary>
		/// Closing settles unsaved worksheets and project changes first (ProjectCloseResult),
		/// unless CloseWithoutAsking is set.
		/// </summary>
		public override void CanClose(Action<bool> callback)
		{
			if (CloseWithoutAsking)
				callback(true);
			else
				Coroutine.BeginExecute(new List<IResult> { new ProjectCloseResult(this) }.GetEnumerator(), null, (o, e) => callback(!e.WasCancelled));
		}
	}
}
