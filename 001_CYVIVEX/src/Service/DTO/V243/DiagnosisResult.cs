using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V243
{
    /// <summary>
    /// requires the service to add its specific routines
    /// </summary>
    [DataContract]
    public abstract class DiagnosisResult : ErrorContainer
    {
        /// <summary>
        /// returns true if the respective occurred error states are OK
        /// </summary>
        [DataMember]
        public bool OK { get; set; }
    }
    
    /// <summary>
    /// detailed infos relevant to the file system error states
    ///  
    /// FileSystemDiagnosisResult.AccessRootFolder.OK   
    /// FileSystemDiagnosisResult.RootExist.OK
    /// FileSystemDiagnosisResult.LogPathValid.OK
    /// </summary>
    /// <remarks>
    ///     Target:
    /// true and none will be fulfilled
    /// </remarks>
    [DataContract]
    [KnownType(typeof(CloudFileSystemDiagnosisResult))]
    [KnownType(typeof(LocalFileSystemDiagnosisResult))]
    public abstract class FileSystemDiagnosisResult : DiagnosisResult
    {
    }

    /// <summary>
    /// diagnosis of the local file system repository
    /// </summary>
    [DataContract]
    public class LocalFileSystemDiagnosisResult : FileSystemDiagnosisResult
    { 
        /// <summary>
        /// the user name of the Content Service
        /// </summary>
        [DataMember]
        public string ServiceUserName { get; set; }

        /// <summary>
        /// the actual file system rights
        /// </summary>
        [DataMember]
        public ReadWriteRight[] Rights { get; set; }

    }

    /// <summary>
    /// information about the file system rights of a specific file system path
    /// </summary>
    [DataContract]
    public class ReadWriteRight
    {
        /// <summary>
        /// the path whose file system access rights have been determined
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// create / write data in the specifie place
        /// </summary>
        [DataMember]
        public bool Write { get; set; }

        /// <summary>
        /// read / access the data in that palce
        /// </summary>
        [DataMember]
        public bool Read { get; set; }
    }

    /// <summary>
    /// returns detail results of the "InitializeSystem" method
    /// 
    /// AND public detailed properties is each off following details: 
    /// SystemDiagnosisResult.AccessRepository.OK
    /// SystemDiagnosisResult.LogWritable.OK
    /// SystemDiagnosisResult.ValidateCustomize.OK   
    /// </summary>
    /// <remarks>
    ///     Target:
    ///  public bool OK are each true, works only in conjunction with implicit GetErrors() in invoker-class
    /// </remarks>
    [DataContract]
    public class SystemInitializationResult : DiagnosisResult
    {
    }

    /// <summary>
    /// class combines the detailed infos relevant to the system initialisation including the respective 
    /// file system, logging and vendor dependent customizing
    /// </summary>
    /// <remarks>
    /// Target:  
    /// SystemDiagnose.OK is true
    /// 
    /// all public DiagnosisResult.OK are true
    /// </remarks>
    [DataContract]
    public class SystemDiagnosisResult
    {
	    /// <summary>
        /// returns the System-CYVIVEX.Service.DTO.V224.InitializationResult-instance
        /// </summary>
        [DataMember]
        public virtual SystemInitializationResult InitializeResult { get; set; }

        /// <summary>
        /// returns the LocalFileSystemDiagnosisResult-instance
        /// </summary>
        [DataMember]
        public virtual FileSystemDiagnosisResult RightsResult { get; set; }

        /// <summary>
        /// returns the LoggingDiagnosisResult-instance
        /// </summary>
        [DataMember]
        public virtual LoggingDiagnosisResult LoggingResult { get; set; }

        /// <summary>
        /// customize the kernel for the verwndor requerements
        /// </summary>
        [DataMember]
        public virtual CustomizingDiagnosisResult CustomizingResult { get; set; }
	}
    
    /// <summary>
    /// detailed infos relevant to the error states of "ValidateLoggingNames"
    /// 
    /// LoggingDiagnosisResult.AccessCategories.OK 
    /// LoggingDiagnosisResult.TestedLogCategories
    /// </summary>
    ///  <remarks>
    ///     Target:
    ///    LoggingDiagnosisResult.TestedLogCategories
    ///     and
    ///     LoggingDiagnosisResult.AccessCategories.OK
    /// </remarks>
    [DataContract]
    public class LoggingDiagnosisResult : DiagnosisResult
    {
        /// <summary>
        /// returns the tested log categories
        /// </summary>
        [DataMember]
        virtual public string[] TestedLogCategories { get; set; }
    }

}
