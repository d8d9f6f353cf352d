/*
 * Serializable data contract that keeps every FileSystemDiagnosisResult member unchanged under its
 * own type.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Service.DTO.V243
{
    [DataContract]
    public class CloudFileSystemDiagnosisResult: FileSystemDiagnosisResult
    {
    }
}
