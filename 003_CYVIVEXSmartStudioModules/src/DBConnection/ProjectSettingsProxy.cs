using System.Runtime.Serialization;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    /// <summary>
    /// The stored form of a recent project: its name and project file. Equal when they name the
    /// same file.
    /// </summary>
    [DataContract]
    public class ProjectSettingsProxy
    {
        public ProjectSettingsProxy()
        {
        }

        public ProjectSettingsProxy(ProjectSettings settings)
        {
            Name = settings.Name;
            FileName = settings.FileName;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FileName { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as ProjectSettingsProxy;
            return other != null && other.FileName == FileName;
        }

        public override int GetHashCode()
        {
            return (FileName ?? string.Empty).GetHashCode();
        }
    }
}
