/*
 * Settings page shown as "General" under "Project" that edits the current project's languages and
 * default language. It copies them into a working collection on the first read of
 * AvailableLanguagesView. AddLanguage and RemoveLanguage edit that copy, and ApplyChanges is the
 * only method that writes it back to the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using System.ComponentModel;
using System.Windows.Data;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels
{
	[Export(typeof(ISettingsEditor))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ProjectSettingsViewModel : ViewModelBase, ISettingsEditor
	{
		ObservableCollection<LanguageViewModel> _currentLanguages = new ObservableCollection<LanguageViewModel>();
		/// <summary>
		/// Limits the load to once per instance, so later reads of the view don't overwrite pending
		/// edits.
		/// </summary>
		bool _languagesLoaded;
		
		public ProjectSettingsViewModel()
		{
			


		}
		private void LoadLanguages()
		{
			if (SmartModelerObjectService.CurrentProject != null)
			{
				// Replaces the collection, so AvailableLanguagesView has to be read before
				// Languages for a binding to see the loaded list.
				_currentLanguages = new ObservableCollection<LanguageViewModel>();
				foreach (var v in SmartModelerObjectService.CurrentProject.Languages)
				{
					_currentLanguages.Add(new LanguageViewModel(v) { IsDefault = v == SmartModelerObjectService.CurrentProject.DefaultLanguage });
				}
			}
		}

		public void ApplyChanges()
		{
			if (SmartModelerObjectService.CurrentProject != null)
			{
				// Rebuilds the list in working order. If several entries are marked default the
				// last one wins, and if none is, DefaultLanguage keeps its old value.
				SmartModelerObjectService.CurrentProject.Languages.Clear();
				foreach (var v in _currentLanguages)
				{
					SmartModelerObjectService.CurrentProject.Languages.Add(v.Code);
					if (v.IsDefault)
						SmartModelerObjectService.CurrentProject.DefaultLanguage = v.Code;
				}
			}
		}

		public string SettingsPageName
		{
			get { return "General"; }
		}

		public string SettingsPagePath
		{
			get { return "Project"; }
		}

		public ICollectionView AvailableLanguagesView
		{
			get
			{
				if (!_languagesLoaded)
				{
					LoadLanguages();
					_languagesLoaded = true;
				}
				// GetDefaultView returns one shared view per source, so the filter and sort set
				// here apply to every user of AllCountryCodes.
				var view = CollectionViewSource.GetDefaultView(SmartModelerObjectService.AllCountryCodes);
				view.Filter = DoFilter;
				view.SortDescriptions.Add(new SortDescription("Code", ListSortDirection.Ascending));
				return view;
			}
		}

		public Boolean DoFilter(object item)
		{
			var le = item as LanguageViewModel;
			if (le != null)
				return !_currentLanguages.Contains(le);
			else
				return true;
		}

		public ObservableCollection<LanguageViewModel> Languages
		{
			get
			{
				return _currentLanguages;
			}
		}

		private void AvailableLanguagesView_Filter(object sender, FilterEventArgs e)
		{
			var le = e.Item as LanguageViewModel;
			if (le != null)
				e.Accepted = !_currentLanguages.Contains(le);
		}

		public void AddLanguage(LanguageViewModel language)
		{
			if (language != null)
			{
				Languages.Add(language);
				// Refresh reruns DoFilter so the added language leaves the available list.
				AvailableLanguagesView.Refresh();
			}
		}

		public void RemoveLanguage(LanguageViewModel language)
		{
			Languages.Remove(language);
			AvailableLanguagesView.Refresh();
		}
	}
}
