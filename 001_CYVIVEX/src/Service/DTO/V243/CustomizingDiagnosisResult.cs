/*
 * Data contract extending DiagnosisResult with four serialized values: whether a user profile is
 * available, a local customizing path, and an expected and a loaded version string.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Service.DTO.V243
{
    [DataContract]
    public class CustomizingDiagnosisResult:DiagnosisResult
    {
        [DataMember()]
        public bool UserProfileAvailable
        {
            get;
            set;
        }

        [DataMember()]
        public string LocalCustomizingPath
        {
            get;
            set;
        }

        [DataMember()]
        public string ExpectedVersion
        {
            get;
            set;
        }

        [DataMember()]
        public string LoadedVersion
        {
            get;
            set;
        }
    }
}
