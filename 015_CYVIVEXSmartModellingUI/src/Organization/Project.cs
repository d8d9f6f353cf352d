namespace CYVIVEX.SmartModelling.UI.Organization
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using CYVIVEX.SmartModelling.Common.Models;

    /// <summary>
    /// The current project: its name, the languages its texts are kept in (one of them the
    /// default), the models it holds (Situation) and its worksheets.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Worksheet))]
    public class Project
    {
        private List<string> _languages;
        private List<IWorksheet> _worksheets;
        private Situation _situation;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<string> Languages
        {
            get { return _languages ?? (_languages = new List<string>()); }
            set { _languages = value; }
        }

        [DataMember]
        public string DefaultLanguage { get; set; }

        [DataMember]
        public Situation Situation
        {
            get { return _situation ?? (_situation = new Situation()); }
            set { _situation = value; }
        }

        [DataMember]
        public List<IWorksheet> AllWorksheets
        {
            get { return _worksheets ?? (_worksheets = new List<IWorksheet>()); }
            set { _worksheets = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
