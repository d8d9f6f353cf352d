/*
 * A picker view model that lists classifications under the title "Classifications" with its own
 * icon, and relies on the picker base for everything else.
 */
using System;
using System.Collections;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.ViewModels
{
    [Export(typeof(ClassificationPickerViewModel))]
    public class ClassificationPickerViewModel : PickerBaseViewModel
    {
        [ImportingConstructor]
        public ClassificationPickerViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator, null)
        {
        }
        public override string DisplayName { get { return "Classifications"; } }
        /// <summary>
        /// The getter returns the service's Classifications on every read rather than a stored
        /// copy.
        /// </summary>
        protected override IEnumerable SourceCollection { get { return SmartModelerObjectService.Classifications; } }

        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Classification.png"); } }
    }
}
