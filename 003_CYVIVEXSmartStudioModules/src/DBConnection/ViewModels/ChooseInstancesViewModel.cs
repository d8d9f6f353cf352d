using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// The kernel's choice dialog: a description and candidates, one or several of which are chosen.
    /// </summary>
    public class ChooseInstancesViewModel : Screen
    {
        public ChooseInstancesViewModel(string title, string description, IEnumerable<object> candidates, bool multiple, bool canCancel)
        {
            DisplayName = title;
            Description = description;
            Candidates = candidates.ToList();
            IsMultiple = multiple;
            CanCancel = canCancel;
            Selections = new List<object>();
        }

        public string Description { get; private set; }

        public List<object> Candidates { get; private set; }

        public bool IsMultiple { get; private set; }

        public bool CanCancel { get; private set; }

        /// <summary>
        /// The chosen candidates, set by the view before OK.
        /// </summary>
        public List<object> Selections { get; private set; }
    }
}
