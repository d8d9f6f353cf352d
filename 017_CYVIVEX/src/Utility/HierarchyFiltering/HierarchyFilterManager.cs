/*
 * Computes, caches and reports which hierarchy content stays visible under a user-chosen filter
 * rules profile, with one shared instance handed out by Instance(). Initialize checks whether the
 * content database needs a filter update, then loads the preset and every profile file from local
 * storage. ApplyFilter walks each synced local root in parallel through the recursive IsVisible,
 * which decides each node after its children and records the result in mFilterCache. Filter later
 * answers from that cache. After most state changes, UpdateSubscriber pushes profile names and the
 * ready, available, applied and busy flags to the single subscriber.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Extensions;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility.HierarchyFiltering.Settings;
using CYVIVEX.Utility.Utils;
using CYVIVEX.Library.Classes.Utils;

namespace CYVIVEX.Utility.HierarchyFiltering
{
	public class HierarchyFilterManager : IHierarchyFilterManager
	{
		#region private fields
		const string FILEEXT_PRESET = ".hfpreset";
		const string FILEEXT_PROFILE = ".hfprofile";
		HierarchyFilterConfiguration mConfiguration;
		HierarchyFilterCache mFilterCache;
		ConcurrentStack<HierarchyFilterCache> mLevelFilterStack = new ConcurrentStack<HierarchyFilterCache>();
		IHierarchyFilterSubscriber mSubscriber;
		/// <summary>
		/// Records the profile a filter run started with; IsVisible stops early and ApplyFilter
		/// withholds FiltersApplied if the current profile changes during the run.
		/// </summary>
		static HierarchyFilterRulesProfile mProfileUsedforCalculation = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="HierarchyFilterManager"/> class.
		/// </summary>
		protected HierarchyFilterManager()
		{
			Config = new HierarchyFilterConfiguration();
			mIsInitialized = false;
			FiltersApplied = false;
			mDatabaseUpdateNecessary = true;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Gets the next local level.
		/// </summary>
		/// <returns>The next local level.</returns>
		/// <param name="content">Content.</param>
		public virtual IList<IWinXContent> GetNextLocalLevel(IWinXContent content)
		{
			// Returns null, not an empty list, for leaf content; IsVisible copes with this through
			// EmptyIfNull.
			if (content.ChildUIDs != null && content.ChildUIDs.Count > 0)
				return Kernel.Kernel.DataProvider.GetLocalContentObjects(content.ChildUIDs);
			else
				return null;
		}

		#endregion

		static object mInstLock = new object();
		static IHierarchyFilterManager mInstance = null;

		/// <summary>
		/// Lazily creates the shared instance under a lock, so concurrent first callers all get the
		/// same object.
		/// </summary>
		public static IHierarchyFilterManager Instance()
		{
			lock (mInstLock) {
				
				if (mInstance == null) {
					mInstance = new HierarchyFilterManager();
				}
			}
			
			return mInstance;
		}

		bool mFiltersReadyToApply;
		#region IHierarchyFilterAdapter implementation
		public virtual bool FiltersReadyToApply {
			get {
				// Ready only when initialized, a current profile exists, no database update is
				// pending and every local root is downloaded (or the preset skips that check).
				var result = mIsInitialized && Config.CurrentProfile != null
					&& !mDatabaseUpdateNecessary
					&& AllRootObjectsDownloaded()
					;

				if (mFiltersReadyToApply != result)
				{
					mFiltersReadyToApply = result;
				}

				return mFiltersReadyToApply;
			}
		}

		bool mDatabaseUpdateNecessary;
		public virtual void UpdateDatabaseStatus(IContentDatabaseService dbService)
		{
			// The async check runs synchronously; with no database service, no update is treated
			// as necessary.
			mDatabaseUpdateNecessary = dbService != null ? TaskUtils.RunSync(() => DatabaseUpdateNecessary(dbService)) : false;
			UpdateSubscriber();
		}

		public virtual async Task<bool> DatabaseUpdateNecessary(IContentDatabaseService dbService)
		{
			if (dbService != null)
			{
				// Loads the preset first so FilterHash and PredefinedPropertyNames have data to
				// compare.
				RestorePreset();
				var filterHash = await dbService.GetFilterPropertiesHash();


				// update required if database-hash is different to local hash. hash can alter between versions
                var result = PredefinedPropertyNames != null && PredefinedPropertyNames.Count() > 0 && filterHash == null;
                
				result = result || (PredefinedPropertyNames != null && PredefinedPropertyNames.Count() > 0 && FilterHash != null && FilterHash != filterHash);

				return result;
			}
			else
			{
				return false;
			}
		}

		bool? mFilterAvailable;
		public virtual bool FiltersAvailable
		{
			get
			{
				// Cached after the first evaluation; Deinitialize resets it to null so the next
				// read reloads.
				if (mFilterAvailable != null)
					return (bool)mFilterAvailable;

				if (Config.Preset == null)
				{
					RestorePreset();

					mFilterAvailable = Config != null && Config.Preset != null;
				}

				if (Config.Profiles == null || Config.Profiles.Count == 0)
				{
					RestoreAllProfiles();
				}

				// Restoring profiles above is a side effect of this read; availability itself
				// needs a preset with at least one setting.
				mFilterAvailable = Config.Preset != null && Config.Preset.Settings.Count > 0;

				return (bool)mFilterAvailable;
			}
		}

		public virtual IEnumerable<String> PredefinedPropertyNames =>
			Config.Preset?.Settings?.Select(s => s.PropertyName);

		public virtual void RemoveFilter()
		{
			if (mFilterCache == null)
			{
				mFilterCache = new HierarchyFilterCache ();
			}
			
			// An empty cache means Filter hides nothing, and the subscriber refreshes only if
			// filters had been applied.
			mFilterCache.ClearAll ();
			
			if (FiltersApplied == true)
			{
				FiltersApplied = false;
				mSubscriber.RefreshAll();
			}
			
			UpdateSubscriber();
		}

		public virtual bool FiltersApplied
		{
			get; protected set;
		}
		public virtual IEnumerable<HierarchyFilterRulesProfile> Profiles
		{
			get
			{
				return Config.Profiles;
			}
			protected set
			{
				// Stores a list copy of the sequence, then gives the subscriber the new names.
				Config.Profiles = value.ToList();
				if (mSubscriber != null)
				{
					mSubscriber.Profiles = Profiles.Select(p => p.Name);
					UpdateSubscriber();
				}
			}
		}
		public virtual HierarchyFilterConfiguration Config
		{
			get { return mConfiguration; }
			protected set
			{
				mConfiguration = value;
				UpdateSubscriber();
			}
		}

		public virtual int? FilterHash
		{
			get
			{
				if (Config.Preset == null)
				{
					RestorePreset();
				}
				return Config?.Preset?.FilterHash;
			}
		}
		#endregion

		#region IHierarchyFilterProvider implementation

		/// <summary>
		/// Clears the cache and re-evaluates every root with a LastOfflineSync; the current profile
		/// is written to storage first. maxLevel reaches only the root calls, because child
		/// recursion passes none.
		/// </summary>
		public virtual void ApplyFilter(int? maxLevel = null)
		{
			mIsBusy = true;

			FiltersApplied = false;
			mProfileUsedforCalculation = Config.CurrentProfile;

			StoreCurrentProfile();

			FiltersApplied = false;
			UpdateSubscriber();

			mFilterCache.ClearAll();

			if (FiltersAvailable && Kernel.Kernel.DataProvider != null)
			{
				objectsProcessed = 0;

				Parallel.ForEach(Kernel.Kernel.DataProvider.GetLocalRootObjects(), rootItem => {
					if (rootItem.LastOfflineSync != null)
					{
						IsVisible(rootItem, maxLevel);
					}
				});

				// A profile switched mid-run leaves results for the old profile, so filters are
				// not marked applied and no refresh is sent.
				FiltersApplied = mProfileUsedforCalculation == Config.CurrentProfile;
				if (FiltersApplied) mSubscriber?.RefreshAll();
			}

			mIsBusy = false;
			UpdateSubscriber();
		}

		/// <summary>
		/// A null path from the composer means failure and "" means nothing to change; both return
		/// before touching profiles.
		/// </summary>
		public async Task<bool> ComposeFilterProfile()
		{
			var rootPath = await Kernel.Kernel.HierarchyFilterComposer.ComposeFilterProfile();

			// stop if root path is null or empty
			if (rootPath == null)
				return false;

			else if (rootPath == "")
			{
				return true;
			}

			//deserialize
            var profile = XMLHelper.Deserialize<HierarchyFilterRulesProfile>(rootPath);
			HierarchyFilterRulesProfile p = null;

			if (profile != null)
			{
				// A profile with the same name is updated in place and that existing object is
				// then stored and applied; otherwise the new profile is appended.
				p = Config.Profiles?.FirstOrDefault(p2 => p2.Name.Equals(profile.Name));
				if (p != null)
				{
					p.FileName = profile.Name;
					p.IsDefault = true;
					p.Name = profile.Name;
					p.Rules = profile.Rules;
					profile = p;
				}
				else
				{
					if (Config.Profiles == null)
						Config.Profiles = new List<HierarchyFilterRulesProfile>();
					Config.Profiles.Add(profile);
				}

				HierarchyFilterManager.StoreProfile(profile);
				SetCurrentProfile(profile.Name);
				ApplyFilter();
			}
			else
			{
				// A file that did not deserialize clears all filtering and forces a full
				// subscriber update.
				RemoveFilter();
				UpdateSubscriber(true);
			}

			return true;
		}

		int objectsProcessed = 0;

		protected virtual IEnumerable<String> GetAllFilterRuleProperties(int? maxLevel = null)
		{
			// One entry per distinct rule property, in order of first appearance.
			var prop = Config?.CurrentProfile?.Rules?.GroupBy(r => r.PropertyName)?.Select(g => g.First()?.PropertyName);

			if (prop != null && maxLevel != null && maxLevel >= 0)
			{
				// Keeps properties whose preset level is at least maxLevel; example: with maxLevel
				// 2, level 1 is dropped, level 3 kept, and unknown properties (level -1) are
				// dropped.
				return prop.Where(propid => GetPropertyLevel(propid) >= (maxLevel ?? 0));
			}
			else
			{
				return prop;
			}
		}

		protected virtual int GetPropertyLevel(string propertyId)
		{
			// Level of the first preset setting with that name, or -1 when there is no preset or
			// setting.
			return Config?.Preset?.Settings
				?.Where(s => s.PropertyName.Equals(propertyId))
				?.FirstOrDefault()
				?.Level ?? -1;
		}

		protected virtual bool IsVisible(IWinXContent content, int? maxLevel = null)
		{
			objectsProcessed++;

			bool foundMatch = false;
			// True when content is neither a filterable object nor a filterable folder object;
			// such content is always shown.
			var isFilterableFolderObject = !IsFilterableObject(content) && !IsFilterableFolderObject(content);

			var filterProfile = Config.CurrentProfile;

			// Abandons a stale run without storing anything; content counts as visible.
			if (mProfileUsedforCalculation != Config.CurrentProfile)
				return true;

			// Children are evaluated first unless the content fulfils the query classification;
			// any visible child makes this content visible.
			if (!Kernel.Kernel.ClassificationManager.GetQueryClassification().FullfilledBy(content))
			{
				foreach (var child in GetNextLocalLevel(content).EmptyIfNull())
				{
					foundMatch |= IsVisible(child);
				}
			}

			var matchingForAllRules = false;

			// Rules are tested only when no child matched and the content itself is filterable.
			if (!foundMatch && IsFilterableObject(content))
			{
				matchingForAllRules = true;
				// Rules combine as AND across properties and OR within one property; example:
				// rules A=x, A=y, B=z require (A matches x or y) and B matches z.
				foreach (var filterRuleProperty in GetAllFilterRuleProperties(maxLevel))
				{
					
					// Content lacking a rule property fails all rules.
					if (BaseClassification.TryGetRawProperty(content, filterRuleProperty, out IProperty currentProp))
					{
						if (currentProp.ID.Equals(filterRuleProperty))
						{
							bool matchingForEachProperty = false;
							foreach (var rule in filterProfile.Rules.Where(p => p.PropertyName.Equals(filterRuleProperty)))
							{
								if (currentProp.DisplayValue != null)
								{
									// RegEx matching ignores case and skips empty patterns;
									// Beginning uses a case-insensitive prefix; Includes compares
									// invariant upper-case text. A null display value matches no
									// rule.
									if(!string.IsNullOrEmpty(rule?.Value) && rule.MatchingMode == HierarchyFilterMatchingMode.RegEx)
									{
										matchingForEachProperty |= Regex.IsMatch(currentProp.DisplayValue, rule.Value, RegexOptions.IgnoreCase);
									}
									else if(rule.MatchingMode == HierarchyFilterMatchingMode.Beginning)
									{
										matchingForEachProperty |= currentProp.DisplayValue.StartsWithIgnoreCase(rule.Value);
									}
									else if(rule.MatchingMode == HierarchyFilterMatchingMode.Includes)
									{
										matchingForEachProperty |= currentProp.DisplayValue.ToUpperInvariant().Contains(rule.Value.ToUpperInvariant());
									}

									if(matchingForEachProperty)
										break;
								}
								else
								{
									matchingForEachProperty = false;
								}
							}
							matchingForAllRules &= matchingForEachProperty;
						}

						// stop if no match found
						// continue otherwise
						if (matchingForAllRules)
							continue;
						else
							break;
					}
					else
					{
						matchingForAllRules = false;
						break;
					}
				}
			}

			var isVisible = matchingForAllRules || foundMatch || isFilterableFolderObject;

			// Hidden content always has matchingForAllRules false here, so the folder flag passed
			// for filtered entries is true.
			StoreVisibility(content.UID, isVisible, !matchingForAllRules);

			return isVisible;
		}

        protected virtual void StoreVisibility(Guid uid, bool isVisible = true, bool isFolder = false)
        {
			if (!isVisible)
			{
                mFilterCache.SetFiltered(uid, isFolder);
			}
			else
			{
				mFilterCache.SetVisible(uid);
			}
		}
		#region IHierarchyFilterCache implementation

		/// <summary>
		/// True means the content should be hidden; nothing is hidden until filters are both
		/// available and applied.
		/// </summary>
		public virtual bool Filter(IWinXContent content)
		{
			return FiltersAvailable && FiltersApplied &&
				mFilterCache.IsFiltered(content.UID);
		}
		#endregion

		bool AllRootObjectsDownloaded()
		{
			if (Config.Preset.IgnoreBranchDownload)
				return true;

			var items = Kernel.Kernel.DataProvider.GetLocalRootObjects();

			// Every root must have a LastOfflineSync; an empty list counts as downloaded (0 equals
			// 0), a null list does not.
			if (items != null)
				return items.Count == items.Where(r => r.LastOfflineSync != null).ToList().Count;
			else
				return false;
			
		}

		bool IsFilterableObject(IWinXContent content)
		{
			// When classification is ignored, content is filterable if any property ID names a
			// preset setting; otherwise the preset UID list or the filterable classification
			// decides.
			if (Config.Preset.IgnoreClassification)
			{
				foreach (var prop in content.Properties.Select(p => p.ID))
				{
					if (Config.Preset.Settings.Exists(s => s.PropertyName.Equals(prop)))
					{
						return true;
					}
				}

				return false;
			}
			else
				return Config?.Preset?.HierarchyFilterableObjects?.Contains(content.UID) == true ||
					Kernel.Kernel.ClassificationManager.GetHierarchyFilterableClassification().FullfilledBy(content);
		}

		public bool FiltersActivated() => Config?.Preset != null && Config.Preset.FiltersActivated;

		bool IsFilterableFolderObject(IWinXContent content)
		{
			if(Config.Preset.IgnoreClassification)
			{
				// In this mode a folder is the complement of filterable, so each content is one or
				// the other.
				return !IsFilterableObject(content);
			}
			else 
				return Config?.Preset?.HierarchyFilterableFolderObjects?.Contains(content.UID) == true ||
					Kernel.Kernel.ClassificationManager.GetHierarchyFilterableFolderClassification().FullfilledBy(content);
		}

		public virtual void Initialize(IContentDatabaseService dbService)
		{
			// Database status is checked first, since readiness depends on it.
			UpdateDatabaseStatus(dbService);

			if (mFilterCache == null)
			{
				mFilterCache = new HierarchyFilterCache();
			}
			else
			{
				mFilterCache.ClearAll();
			}
			FiltersApplied = false;

			RestorePreset();
			RestoreAllProfiles();

			if (Config.CurrentProfile != null)
			{
				// Re-marks the default profile and writes any profile whose default flag changed.
				SetCurrentProfile(Config.CurrentProfile.Name);
			}

			// Initialization counts only when a preset with settings was found.
			mIsInitialized = FiltersAvailable;
			UpdateSubscriber();
		}

		bool mIsInitialized;

		bool mIsBusy = false;
		public virtual void UpdateSubscriber(bool force = false)
		{
			if (mSubscriber != null)
			{
				// Select returns a new sequence each time, so this reference comparison reassigns
				// profile names on nearly every call.
				if (force || mSubscriber?.Profiles != Profiles?.Select(p => p.Name))
				{
					mSubscriber.Profiles = Profiles?.Select(p => p.Name);
				}

				if (force || mSubscriber.FilteringReadyToApply != FiltersReadyToApply)
				{
					mSubscriber.FilteringReadyToApply = FiltersReadyToApply;
				}

				if (force || mSubscriber.FiltersAvailable != FiltersAvailable)
				{
					mSubscriber.FiltersAvailable = FiltersAvailable;
				}

				// Applied and busy are pushed on every call while true, even if unchanged.
				if (force || mSubscriber.FiltersApplied != FiltersApplied || FiltersApplied == true)
				{
					mSubscriber.FiltersApplied = FiltersApplied;
				}

				if (force || mSubscriber.IsBusy != mIsBusy || mIsBusy == true)
				{
					mSubscriber.IsBusy = mIsBusy;
				}
			}
		}

		public virtual void Subscribe(IHierarchyFilterSubscriber subscriber)
		{
			mSubscriber = subscriber;
			UpdateSubscriber();
		}

		public virtual void Deinitialize()
		{
			// Persists the activation state only when it differs from what is applied.
			if (Config?.Preset != null && 
				Config.Preset.FiltersActivated != FiltersApplied && 
				Config.Preset.FiltersActivated != FiltersApplied)
			{
				Config.Preset.FiltersActivated = FiltersApplied;
				StorePreset();
			}

			mFilterAvailable = null;
			mIsInitialized = false;
			// Dropping preset and profiles makes the next FiltersAvailable or Initialize reload
			// them from storage.
			Config.Preset = null;
			Config.Profiles = null;

			if (mFilterCache != null)
			{
				mFilterCache.ClearAll();
			}
		}

		#endregion

		#region serialization
		private static string GetDBDirectoryPath()
		{
			// Profiles live under "Databases" combined with the current project name.
			return Kernel.Kernel.LocalStorage.CombinePath(
				"Databases",
				Kernel.Kernel.ApplicationSettings?.CurrentProfile?.Project
			);
		}


		static IEnumerable<string> GetProfileFileNames()
		{
			var files = Kernel.Kernel.LocalStorage == null ? null :
				TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage?.GetFileList(GetDBDirectoryPath(), StorageType.File));

			// Matches the extension case-insensitively and returns bare file names.
			return files
				?.Where(f => f.FileName.ToLower().EndsWith(FILEEXT_PROFILE))
				.Select(f => f.FileName);
		}

		static Uri GetProfileUri(string profileName = null)
		{
			if (profileName == null)
			{
				// Without a name, the project name is used; the profile extension is appended
				// unless already present.
				profileName = Kernel.Kernel.ApplicationSettings.CurrentProfile.Project;
			}

			return new Uri(
				TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage?.GetFileURI(profileName + (profileName.EndsWith(FILEEXT_PROFILE) ? "" : FILEEXT_PROFILE), GetDBDirectoryPath(), StorageType.File)));
		}

		static void StoreProfile(HierarchyFilterRulesProfile profile)
		{
			if (profile != null && Kernel.Kernel.LocalStorage != null)
			{
                var profileXML = XMLHelper.Serialize(profile);

				// The file name comes from the profile's Name, not its FileName.
				TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Save(profileXML, profile.Name + FILEEXT_PROFILE, GetDBDirectoryPath(), StorageType.File));
			}
		}

		void RestoreAllProfiles()
		{
			var profileNames = GetProfileFileNames();
			if (profileNames != null)
			{
				foreach (var name in profileNames)
				{
					RestoreProfile(name);
				}
			}
		}

		void RestorePreset()
		{
			if (Config == null)
			{
				Config = new HierarchyFilterConfiguration();
			}

 			if(Config.Preset == null)
			{
				// Loads the preset only once; an already loaded preset is kept.
				Config.Preset = HierarchyFilterPreset.Load();
			}
		}

		void RestoreProfile(string profileFileName = null)
		{
			try
			{
				// Any failure reading or parsing the file is swallowed, so that profile is simply
				// skipped.
				byte[] fileContents = TaskUtils.RunSync(() => Kernel.Kernel.LocalStorage.Restore(GetProfileUri(profileFileName)));

				HierarchyFilterRulesProfile profile = XMLHelper.Deserialize<HierarchyFilterRulesProfile>(fileContents);

				profile.FileName = profileFileName;
				if (Config == null)
				{
					Config = new HierarchyFilterConfiguration();
				}

				if (Config.Profiles == null)
				{
					Config.Profiles = new List<HierarchyFilterRulesProfile>();
				}

				// Replaces an already loaded profile of the same name instead of duplicating it.
				Config.Profiles.RemoveAll(p => p.Name == profile.Name);

				if (profile.Name == null)
				{
					// A nameless profile takes its file name without extension, e.g.
					// "Site.hfprofile" becomes "Site", and is saved back.
					profile.Name = profileFileName.EndsWith(FILEEXT_PROFILE) ? 
						profileFileName.Substring(0, profileFileName.Length - FILEEXT_PROFILE.Length) : profileFileName;
					StoreProfile(profile);
				}
				

				Config.Profiles.Add(profile);
			}
			catch (Exception)
			{

			}
		}

		public void SetCurrentProfile(string name)
		{
			foreach (var profile in Config.Profiles)
			{
				// Exactly the profiles named name become default; only those whose flag flipped
				// are written.
				var changed = profile.Name.Equals(name) != profile.IsDefault;
				profile.IsDefault = profile.Name.Equals(name);
				if (changed)
				{
					StoreProfile(profile);
				}
			}
		}

        public virtual string GetCurrentProfile()
        {
            return Config?.CurrentProfile?.Name;
        }

        void StoreCurrentProfile(string profileName = null)
		{
			if (profileName == null)
			{
				profileName = Config?.CurrentProfile?.Name;
				if (profileName == null)
				{
					// Falls back to the project name, which is then assigned to the current
					// profile before saving.
					profileName = Kernel.Kernel.ApplicationSettings.CurrentProfile.Project;
				}
			}

			Config.CurrentProfile.Name = profileName;
			StoreProfile(Config.CurrentProfile);
		}

		public void StorePreset()
		{
			if (Config?.Preset != null)
			{
				// The preset records whether filters are applied before it is saved.
				Config.Preset.FiltersActivated = FiltersApplied;
				HierarchyFilterPreset.Store(Config.Preset);
			}
		}
		#endregion
	}
}
