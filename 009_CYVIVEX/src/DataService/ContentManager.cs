/*
 * Creates blank content objects from a meta definition and implements copy and paste of content
 * branches. Copy stores the selected uids under pasteLock and starts background loads of on-demand
 * properties and file downloads for every valid object in the selected branches.
 * Paste(destination) waits for those tasks, builds in-memory copies of the branches with new UIDs,
 * attaches the copied roots to the destination, then saves and commits them. PasteParam and
 * PrePasteTasks are the shared clipboard state, so Copy must run before Paste, and
 * DeinitializePasteManager clears that state. IsValidForCopy is the common filter applied at every
 * step.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using CYVIVEX;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;

using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V252;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Service.DTO.V262;
using CYVIVEX.DataProvider.Interfaces;
using CYVIVEX.Extensions;

namespace CYVIVEX.DataService
{
	public class ContentManager : IContentManager, IPasteManager
	{
		#region Contructor

		public ContentManager(IDataProvider provider, IDataFactory factory)
		{
			DataProvider = provider;
			m_factory = factory;

			// Copies are passed to each processor in this list during CreateHierarchyCopy; it
			// starts with one processor, and the virtual property lets subclasses replace it.
			ReplicationProcessors = new List<IReplicationProcessor> { new TemplateReplicationProcessor() };
		}

		#endregion

		#region fields

		IDataFactory m_factory = null;

		/// <summary>
		/// Guards PasteParam and PrePasteTasks, which Copy, Paste and IsPastePossible read and
		/// write.
		/// </summary>
		object pasteLock = new object();
		
		#endregion

		#region properties
		
		IDataProvider DataProvider { get; set; }
		
		protected virtual IList<IReplicationProcessor> ReplicationProcessors { get; set; }

		PasteParameter PasteParam { get; set; }
		IList<Task> PrePasteTasks { get; set; }

		protected virtual ILockStateManager LockStateManager => Kernel.Kernel.LockStateManager;
		protected virtual ISyncManager SyncManager => Kernel.Kernel.GetSyncManager(this.DataProvider?.SessionId);

		protected virtual IFileDocumentClassification FileDocumentClassification => this.DataProvider?.GetClassificationManager()?.GetFileDocumentClassification();
		protected virtual IQueryClassification QueryClassification => this.DataProvider?.GetClassificationManager().GetQueryClassification();
		protected virtual IOfflineQueryClassification OfflineQueryClassification => this.DataProvider?.GetClassificationManager().GetOfflineQueryClassification();

		protected virtual IDocumentStorage DocumentStorage => Kernel.Kernel.GetDocumentStorage(this.DataProvider?.SessionId);

		protected virtual ILocalStorage LocalStorage => Kernel.Kernel.LocalStorage;

		#endregion

		#region Creation

		public virtual IContent CreateContent(Guid uid)
		{
			// Returns null when there is no factory or when the factory knows no meta definition
			// for uid.
			if (m_factory != null)
			{
				var metaDef = m_factory.GetExistingMetaDefinitionInstance(uid);
				if (metaDef != null)
				{
					var content = m_factory.CreateContentInstance(Guid.NewGuid(), 0, metaDef);
					foreach (var metaProp in metaDef.MetaProperties)
					{
						IProperty value = null;
						// Each meta property gets an empty property of the mapped CLR type; types
						// with no case here, such as Geography, add no property to the content.
						switch (metaProp.PropertyType)
						{
							case PropertyTypes.Bool:
								value = m_factory.CreatePropertyInstance<bool?>(metaProp, true);
								break;
							case PropertyTypes.String:
								value = m_factory.CreatePropertyInstance<string>(metaProp, true);
								break;
							case PropertyTypes.Int:
								value = m_factory.CreatePropertyInstance<int?>(metaProp, true);
								break;
							case PropertyTypes.Double:
								value = m_factory.CreatePropertyInstance<double?>(metaProp, true);
								break;
							case PropertyTypes.DateTime:
								value = m_factory.CreatePropertyInstance<DateTime?>(metaProp, true);
								break;
							case PropertyTypes.Guid:
								value = m_factory.CreatePropertyInstance<Guid?>(metaProp, true);
								break;
							case PropertyTypes.GeoData:
								value = m_factory.CreatePropertyInstance<GeoData>(metaProp, true);
								break;
							case PropertyTypes.FileReference:
								value = m_factory.CreatePropertyInstance<string>(metaProp, true);
								break;
							case PropertyTypes.PngData:
								value = m_factory.CreatePropertyInstance<string>(metaProp, true);
								break;
							case PropertyTypes.PngIcon:
								value = m_factory.CreatePropertyInstance<PngIconData>(metaProp, true);
								break;
							case PropertyTypes.LargePngData:
								value = m_factory.CreatePropertyInstance<PngIconData>(metaProp, true);
								break;
							case PropertyTypes.ChartData:
								value = m_factory.CreatePropertyInstance<ChartData>(metaProp, true);
								break;
						}

						if (value != null)
							content.AddPropertyValue(value);
					}
					
					return content;
				}
			}

			return null;
		}

		#endregion

		#region Copy/Paste

		/// <summary>
		/// After this call IsPastePossible finds no clipboard roots, so Paste(destination) returns
		/// false until Copy runs again.
		/// </summary>
		public void DeinitializePasteManager()
		{
			PasteParam = null;
			PrePasteTasks = null;
		}

		/// <summary>
		/// True as soon as one uid resolves to a local object that passes IsValidForCopy; always
		/// false while the provider is still initializing.
		/// </summary>
		public bool IsCopyPossible(PasteParameter param)
		{
			if (param != null && param.Uids != null && this.DataProvider != null &&
				!this.DataProvider.Initializing)
			{
				foreach (var uid in param.Uids)
				{
					var obj = this.DataProvider.GetLocalContentObject(uid);
					if (IsValidForCopy(obj))
						return true;
				}
			}

			return false;
		}

		public bool IsPastePossible(IWinXContent destinationParent, IList<IWinXContent> branchRoots = null)
		{
			if (this.DataProvider != null && !this.DataProvider.Initializing && destinationParent != null)
			{
				if (branchRoots == null)
				{
					branchRoots = new List<IWinXContent>();

					// Clipboard roots are read under the lock because Copy or Paste may replace
					// PasteParam at the same time.
					lock(pasteLock)
					{
						if (PasteParam != null && PasteParam.Uids != null)
						{
							foreach (var uid in PasteParam.Uids)
								branchRoots.Add(this.DataProvider.GetLocalContentObject(uid));
						}
					}
				}

				
				var objects = GetValidObjectsToCopy(branchRoots);

				var definingchildren = destinationParent as IHasRightDefinition;
				// A destination with a Right set accepts a paste only when that value is exactly
				// Write|Execute; for example, Write alone returns false.
				if (definingchildren?.Right != null && definingchildren.Right != (UserRights.Write | UserRights.Execute))
				{
					return false;
				}

				if (LockStateManager != null && LockStateManager.IsLocked(destinationParent))
					return false;

				// At least one valid object must have a meta type that the destination's meta
				// definition allows as a child; with an empty clipboard this is false.
				return objects.Where(r => r != null && destinationParent.MetaDefinition.ChildMetaDefinitions.Contains(r.MetaUID)).Any();
			}

			return false;
		}

		/// <summary>
		/// Replaces any earlier clipboard content; the started tasks are not awaited here but by
		/// the next Paste(destination).
		/// </summary>
		public bool Copy(PasteParameter param)
		{
			if (IsCopyPossible(param))
			{ 
				lock(pasteLock)
				{
					PasteParam = param;
					PrePasteTasks = new List<Task>();

					ISet<IWinXContent> objects = new HashSet<IWinXContent>();
					// Collects the whole valid branch below each selected uid, not only the
					// selected roots.
					CollectLocalBranchObjects(param.Uids, objects);

					// One task loads the on-demand properties of all collected objects, so the
					// later copies include them.
					PrePasteTasks.Add(this.DataProvider.LoadOnDemandPropertiesAsync(objects));

					IFileDocumentClassification fileDocumentClassification = FileDocumentClassification;
					if (fileDocumentClassification != null && SyncManager != null)
					{
						foreach (var obj in objects)
						{
							// Each collected object that is a file document gets its own download
							// task.
							if (fileDocumentClassification.FullfilledBy(obj))
								PrePasteTasks.Add(SyncManager.DownloadFile(obj.UID));
						}
					}
				}

				return true;
			}

			return false;
		}

		public async Task<bool> Paste(IWinXContent destinationParent)
		{
			if (IsPastePossible(destinationParent))
			{
				// A snapshot is taken under the lock so that a Copy made during this paste does
				// not change the uids being pasted; Extras is copied by reference.
				PasteParameter pasteParam = new PasteParameter();
				Task[] prePasteTasks;
				lock (pasteLock)
				{
					pasteParam.Uids = new List<Guid>(PasteParam.Uids);
					pasteParam.Repeatable = PasteParam.Repeatable;
					pasteParam.Extras = PasteParam.Extras;

					prePasteTasks = PrePasteTasks == null ? null : PrePasteTasks.ToArray();
				}

				if (prePasteTasks != null && prePasteTasks.Any())
				{
					// Copies are built only after properties and files have loaded, because
					// CreateCopy reads both from the originals.
					await Task.WhenAll(prePasteTasks);

					PrePasteTasks = null;
				}

				HashSet<IWinXContent> copies = new HashSet<IWinXContent>();
				List<IWinXContent> children = new List<IWinXContent>();
				foreach (var uid in pasteParam.Uids)
					children.Add(DataProvider.GetLocalContentObject(uid));

				// A null parent marks the top-level copies, which Paste(objects, destination)
				// later treats as roots.
				await CreateHierarchyCopy(null, children, copies, pasteParam);

				Paste(copies.ToList(), destinationParent);

				// With Repeatable set, PasteParam is kept so the same selection can be pasted
				// again.
				if (!pasteParam.Repeatable)
				{
					lock (pasteLock)
					{
						this.PasteParam = null; 
					}
				}
				return true;
			}

			return false;
		}

		public bool Paste(IList<IWinXContent> objects, IWinXContent destinationParent)
		{
			List<IWinXContent> commitObjects = objects == null ? new List<IWinXContent>() : new List<IWinXContent>(objects);
			
			// Roots are the objects with no parent UIDs; only they are linked to the destination,
			// while deeper copies keep the links made in CreateHierarchyCopy.
			List<IWinXContent> roots = commitObjects.Where(o => o.ParentUIDs == null || !o.ParentUIDs.Any()).ToList();

			if (IsPastePossible(destinationParent, roots))
			{ 
				bool pChanged = false;
				foreach (var root in roots)
				{
					// The Contains checks keep a second paste of the same root from adding
					// duplicate UIDs to either side.
					if (!destinationParent.ChildUIDs.Contains(root.UID))
					{
						destinationParent.ChildUIDs.Add(root.UID);

						pChanged = true;
					}

					if (!root.ParentUIDs.Contains(destinationParent.UID))
					{
						root.ParentUIDs.Add(destinationParent.UID);
					}
				}

				// The destination is saved and committed only when its child list actually
				// changed.
				if (pChanged)
					commitObjects.Add(destinationParent);

				foreach (var commitObj in commitObjects)
					commitObj?.Save(true);

				// All saved objects go to the sync manager in one Commit call.
				SyncManager?.Commit(commitObjects, false);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Walks the branch depth first; results.Add returns false for an object already collected,
		/// which stops both duplicates and cycles among ChildUIDs.
		/// </summary>
		private void CollectLocalBranchObjects(IList<Guid> rootUids, ISet<IWinXContent> results)
		{
			if (rootUids == null || !rootUids.Any() || results == null)
				return;

			IWinXContent root = null;
			foreach (var uid in rootUids)
			{
				root = this.DataProvider.GetLocalContentObject(uid);
				// An invalid object prunes its whole subtree, because its children are never
				// visited.
				if (IsValidForCopy(root) && results.Add(root))
				{
					CollectLocalBranchObjects(root.ChildUIDs, results);
				}
			}
		}

		/// <summary>
		/// Creates in-ram copies of an IWinXContent branch. Prevents multiple paste of references in a branch copy.
		/// </summary>
		private async Task CreateHierarchyCopy(IWinXContent parentCopy, IList<IWinXContent> children, ISet<IWinXContent> results, PasteParameter pasteParam)
		{
			if (children == null || !children.Any() || results == null)
				return;

			IWinXContent child = null;
			foreach (var childOriginal in children)
			{
				if (parentCopy != null && !IsPastePossible(parentCopy, new List<IWinXContent>() { childOriginal })) // prevent reference loop
					continue;

				// CreateCopy returns null for invalid originals, and in that case the subtree
				// below them is not copied.
				child = this.CreateCopy(childOriginal) as IWinXContent;

				if (child != null)
				{
					if (parentCopy != null)
					{
						if (!parentCopy.ChildUIDs.Contains(child.UID))
							parentCopy.ChildUIDs.Add(child.UID);

						if (!child.ParentUIDs.Contains(parentCopy.UID))
							child.ParentUIDs.Add(parentCopy.UID);
					}

					results.Add(child);

					var dfClassification = FileDocumentClassification;
					if (dfClassification != null && dfClassification.FullfilledBy(childOriginal)) 
					{
						var docInfo = this.DataProvider.GetDocumentInfo(childOriginal);

						var document = await DocumentStorage?.LoadDocument(docInfo);
						if (document != null)
						{ 
							await LocalStorage?.Save(document, $"{child.UID}.{docInfo.FileEnding}", "NewFileDocuments", StorageType.Cache);
						}
						
						docInfo = null;
					}

					// Processors see each copy after it is linked to its parent and before its
					// children are copied.
					foreach (var replicationProcessor in ReplicationProcessors)
						replicationProcessor.OnReplicateCreated(child, pasteParam);

					// create hierarchy copies
					List<IWinXContent> subChildren = new List<IWinXContent>();
					IWinXContent rchild = null;
					// Children are resolved from local objects only; UIDs with no local object are
					// skipped.
					foreach (var childUid in childOriginal.ChildUIDs)
					{
						rchild = DataProvider?.GetLocalContentObject(childUid);
						if (rchild != null)
							subChildren.Add(rchild);
					}

					await CreateHierarchyCopy(child, subChildren, results, pasteParam);
				}
			}
		}

		#endregion

		#region helpers

		private IContent CreateCopy(IWinXContent original)
		{
			if (!IsValidForCopy(original))
				return null;

			var metaDef = original.MetaDefinition;
			if (metaDef != null)
			{
				// The copy gets a fresh Guid, so the original and the copy never share an
				// identity.
				var copy = m_factory.CreateContentInstance(Guid.NewGuid(), 0, metaDef) as WinXContent;

				// The display strings are copied into a new array, so edits to the copy's array do
				// not reach the original.
				copy.DisplayStrings = original.DisplayStrings == null ? null : original.DisplayStrings.ToArray();

				foreach (var value in original.PropertyValues())
				{
					IProperty copyValue = null;
					// Every property type maps to a typed copy; PngData, PngIcon and LargePngData
					// all copy as PngIconData, and types with no case are dropped from the copy.
					switch (value.MetaProperty.PropertyType)
					{
						case PropertyTypes.Bool:
							copyValue = this.CreateCopy<bool?>(value);
							break;
						case PropertyTypes.String:
							copyValue = this.CreateCopy<string>(value);
							break;
						case PropertyTypes.Int:
							copyValue = this.CreateCopy<int?>(value);
							break;
						case PropertyTypes.Double:
							copyValue = this.CreateCopy<double?>(value);
							break;
						case PropertyTypes.DateTime:
							copyValue = this.CreateCopy<DateTime?>(value);
							break;
						case PropertyTypes.Guid:
							copyValue = this.CreateCopy<Guid?>(value);
							break;
						case PropertyTypes.GeoData:
							copyValue = this.CreateCopy<GeoData>(value);
							break;
						case PropertyTypes.Geography:
							copyValue = this.CreateCopy<Geography>(value);
							break;
						case PropertyTypes.FileReference:
							copyValue = this.CreateCopy<FileReferenceData>(value);
							break;
						case PropertyTypes.PngData:
						case PropertyTypes.PngIcon:
						case PropertyTypes.LargePngData:
							copyValue = this.CreateCopy<PngIconData>(value);
							break;
						case PropertyTypes.ChartData:
							copyValue = this.CreateCopy<ChartData>(value);
							break;
					}

					if (copyValue != null)
						copy.AddPropertyValue(copyValue);
				}

				if (copy is IHasRightDefinition && original is IHasRightDefinition)
				{
					(copy as IHasRightDefinition).Right = (original as IHasRightDefinition).Right;
				}

				if (copy != null)
				{
					// The copy keeps the original's cache state but is marked as a new, undeleted,
					// never-synced object that lives only in RAM until it is saved.
					copy.SetCacheState(original.CacheState);

					copy.IsDeleted = false;
					copy.IsDeletedLocally = false;
					copy.LastOfflineSync = null;
					copy.IsNewInstance = true;
					copy.ExistsOnlyInRAMCache = true;
				}

				return copy;
			}

			return null;
		}

		private IProperty<T> CreateCopy<T>(IProperty original)
		{
			// The factory result is cast to Property<T>; if the cast fails, null is returned and
			// CreateCopy skips that property.
			Property<T> copy = m_factory.CreatePropertyInstance<T>(original.MetaProperty, false) as Property<T>;
			if (copy != null)
			{
				Property<T> originalCast = original as Property<T>;
				
				// All assignments sit between OpenInitMode and CloseInitMode, so the copied values
				// are set as initial state.
				copy.OpenInitMode();

				var security = original.MetaProperty.Lockstatus == LockStatus.Security || original.MetaProperty.Lockstatus == LockStatus.Validation;
				if (originalCast != null)
				{
					copy.Value = CreateCopy<T>(originalCast.Value);
					copy.OriginalValue = CreateCopy<T>(originalCast.OriginalValue);

					// Indexed values and indexed original values are copied position by position,
					// keeping the same index.
					for (int x = 0; x < originalCast.IndexValues.Count; x++)
					{
						copy.IndexValue(CreateCopy<T>(originalCast.IndexValue(x)), x);
						copy.IndexOriginalValue(CreateCopy<T>(originalCast.IndexOriginalValue(x)), x);
					}
				}

				// Only Security and Validation lock states get this branch; for other lock states
				// the new property gets no validation stamp or value definition.
				if (originalCast != null && security)
				{
					copy.ValidationTS = originalCast.ValidationTS;
					copy.ValidationLogin = originalCast.ValidationLogin;
					copy.ValueDefinition = originalCast.ValueDefinition;
				}

				if (originalCast != null)
				{
					copy.IsPreloadProperty = originalCast.IsPreloadProperty;
					copy.Right = originalCast.Right;

					// The record list is cloned before it is assigned, so the copy does not share
					// the original's list.
					copy.ValueRecords = originalCast.ValueRecords == null ? null : originalCast.ValueRecords.Clone().ToList();
					copy.FilterQuery = originalCast.FilterQuery;
				}
				copy.CloseInitMode();
			}

			return copy;
		}

		/// <summary>
		/// Values that implement ICloneable are cloned; any other value, including value types,
		/// strings and non-cloneable references, is returned as is, so a non-cloneable reference is
		/// shared with the original.
		/// </summary>
		private T CreateCopy<T>(T value)
		{
			if (value is ICloneable)
				return (T)(value as ICloneable).Clone();

			return value;
		}

		/// <summary>
		/// Filters and validates the given collection towards copy objects.
		/// </summary>
		private IList<IWinXContent> GetValidObjectsToCopy(IEnumerable<IWinXContent> objects)
		{
			if (objects == null)
				return null;

			// Returns null for a null input, not an empty list.
			return objects.Where(o => IsValidForCopy(o)).ToList();
		}

		/// <summary>
		/// Rejects null objects, objects deleted on the server or locally, and objects that match
		/// the query or offline query classification, so query items are never copied.
		/// </summary>
		private bool IsValidForCopy(IWinXContent obj)
		{
			if (obj == null || obj.IsDeleted || obj.IsDeletedLocally)
				return false;
			if (QueryClassification != null && QueryClassification.FullfilledBy(obj))
				return false;
			if (OfflineQueryClassification != null && OfflineQueryClassification.FullfilledBy(obj))
				return false;

			return true;
		}

		#endregion
	}
}
