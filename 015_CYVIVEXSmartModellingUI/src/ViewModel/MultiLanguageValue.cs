/*
 * Builds an observable list of IndexProperty entries, one per language found in the view model's
 * DescriptionsByLanguage at construction. Each entry reads and writes that dictionary through this
 * collection's ViewModel.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CYVIVEX.SmartModelling.UI.Services;
    using System.Linq.Expressions;



    [Serializable]
    public class MultiLanguageValue : ObservableCollection<IndexProperty>
    {
        /// <summary>
        /// Related view model
        /// </summary>
        public SmartModelViewModel ViewModel { get; private set; }

        /// <summary>
        /// Constructor, from viewModel descriptions
        /// </summary>
        /// <param name="viewModel"></param>
        public MultiLanguageValue(SmartModelViewModel viewModel)
        {
            ViewModel = viewModel;
            // With no view model or model, the collection starts empty.
            if(ViewModel?.SmartModel != null)
            {
                // Iterates over a copy, so changes made to the model's dictionary during the loop
                // cannot break enumeration. Languages added to the dictionary later are not picked
                // up by this collection.
                var dico = new Dictionary<string,string>(viewModel.SmartModel.DescriptionsByLanguage);
                foreach( var i in dico)
                {
                    // add already contained languages
                    this.Add(new IndexProperty(this,i.Key, i.Value));
                }
            }
        }
    }
}
