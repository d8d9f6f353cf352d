using System.ComponentModel;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.Elements
{
    /// <summary>
    /// A graph element that stands for no model (e.g. a remark): a free text, placed and named like
    /// the others (a new one is named after the time it was dropped).
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class AdornerBaseViewModel : ElementViewModel
    {
        private string _text;

        protected AdornerBaseViewModel(WorksheetViewModel graph, double x, double y)
            : base(graph, x, y)
        {
            IsNew = true;
        }

        [DataMember]
        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Common")]
        public override string Name
        {
            get { return base.Name; }
            set
            {
                base.Name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        [DataMember]
        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Common")]
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (Worksheet != null)
                    Worksheet.IsDirty = true;
                RaisePropertyChanged(() => Text);
            }
        }

        public override string DisplayText
        {
            get { return Name; }
        }

        public override string TypeDescription
        {
            get { return "Remark"; }
        }
    }
}
