namespace CYVIVEX.SmartModelling.UI.Organization
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using CYVIVEX.SmartModelling.UI.ViewModel;
    using CYVIVEX.SmartModelling.Common.Models;

    /// <summary>
    /// Main content of a complete worksheet
    /// </summary>
    [DataContract(IsReference = true)]
    public class WorksheetContent 
    {
        /// <summary>
        /// View models defined in this worksheet.
        /// </summary>
        [DataMember]
        public List<ViewModelBase> ViewModels
        {
            // The getter never returns null. DataContractSerializer skips constructors and field
            // initializers, so a deserialized instance may have a null list until it is first
            // read.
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
        private List<ViewModelBase> _models = null;


        /// <summary>
        /// Situation definition contained is worksheet.
        /// </summary>
        [DataMember]
        public Situation Situation { get; set; }

    }
}
