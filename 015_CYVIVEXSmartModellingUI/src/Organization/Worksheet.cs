/*
 * Stores a named, typed worksheet for data-contract serialization, holding a list of view models
 * and a Situation. SetWorksheetContent and GetWorksheetContent move those two members into and out
 * of a WorksheetContent object. Equality depends on Name and Type only, not on the content.
 */
namespace CYVIVEX.SmartModelling.UI.Organization
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using CYVIVEX.SmartModelling.UI.ViewModel;
    using CYVIVEX.SmartModelling.Common.Models;

    [DataContract(IsReference = true)]
    public class Worksheet : IWorksheet
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<ViewModelBase> ViewModels
        {
            // Creates an empty list on first read, so readers never get null, even after the
            // setter was given null.
            get
            {
                if (_models == null)
                {
                    _models = new List<ViewModelBase>();
                }
                return _models;
            }
            set
            {
                _models = value;
            }
        }
        private List<ViewModelBase> _models= null;

        [DataMember]
        public Situation Situation { get; set; }

        public void SetWorksheetContent(WorksheetContent content)
        {
            // Throws NullReferenceException when content is null. The list reference is taken over
            // rather than copied, so later changes to it show in both objects; GetWorksheetContent
            // shares the list the same way.
            Situation = content.Situation;
            ViewModels = content.ViewModels;
        }

        public WorksheetContent GetWorksheetContent()
        {
            WorksheetContent result = new WorksheetContent();
            result.ViewModels = ViewModels;
            result.Situation = Situation;
            return result;
        }

        public override bool Equals(object obj)
        {
            if(obj is IWorksheet)
            {
                var other = (IWorksheet)obj;
                if (other.Name != Name) return false;
                if (other.Type != Type) return false;
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Only Name feeds the hash. This stays consistent with Equals, since equal worksheets
            // always share a Name.
            return 7 + ((Name != null) ? 3 * Name.GetHashCode() : 0);
        }
    }
}
