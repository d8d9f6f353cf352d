/*
 * Checks whether the service can use its file storage. For a local file system it tests every
 * document-type directory for existence and writability, and reports the per-path results plus the
 * service account name. A cloud file system is reported as OK without any checks. Analyze picks
 * the check from the runtime type of the file system passed to the constructor.
 */
namespace CYVIVEX.Service.Classes.Tools
{
  using System;
  using System.IO;
  using System.Collections.Generic;
  using CYVIVEX.Cloud;
  using CYVIVEX.Kernel;
  using CYVIVEX.Service.DTO.V243;
  using CYVIVEX.Service.Tool;

  class FileSystemDiagnosisAnalyzer
  {
    protected IFileSystem FileSystem { get; set; }

    public FileSystemDiagnosisAnalyzer(IFileSystem fileSystem)
    {
      if(fileSystem == null)
      {
        throw new ArgumentNullException();
      }

      FileSystem = fileSystem;
    }

    private CloudFileSystemDiagnosisResult AnalyzeCloudSystem(CloudFileSystem fileSystem)
    {
      var result = new CloudFileSystemDiagnosisResult();
      result.OK = true;

      return result;
    }

    private LocalFileSystemDiagnosisResult AnalzyeLocalFileSystem(FileSystem fileSystem)
    {      
      var allOK = true;

      if(fileSystem != null)
      {
        List<ReadWriteRight> rights = new List<ReadWriteRight>();      

        foreach (DocumentTypes docType in Enum.GetValues(typeof(DocumentTypes)))
        {          
          var path = fileSystem.GetDocumentPath(docType);
          var right = new ReadWriteRight();
          right.Path = path;
          right.Read = VerifyReadRights(path);
          right.Write = VerifyWriteRights(path);
          rights.Add(right);
          // OK stays true only if every document path is both readable and writable.
          allOK &= (right.Read && right.Write);
        }

        var result = new LocalFileSystemDiagnosisResult()
        {
          Rights = rights.ToArray(),
        };
        result.OK = allOK;
        result.ServiceUserName = System.Environment.UserName;
        return result;      
      }

      return null;      
    }

    public static bool VerifyReadRights(string path)
    {
      try
      {
        // Counts a path as readable when its directory exists; any exception, such as an invalid
        // path, yields false.
        var dirInfo = new DirectoryInfo(path);
        return dirInfo.Exists;      
      }
      catch
      {
      }

      return false;
    }

    public static bool VerifyWriteRights(string dirPath)
    {
      try
      {
        // Creates a randomly named file with a one-byte buffer and DeleteOnClose, so the file is
        // removed on dispose. Any failure to create it counts as no write access.
        using(var tempoaryFile = File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
        {          
        }

        return true;
      }
      catch
      {
        return false;
      }
    }

    public virtual FileSystemDiagnosisResult Analyze()
    {
      // The cloud check comes first, so a cloud file system is never analysed as local; any other
      // type gives null.
      if(FileSystem is CloudFileSystem)
      {
        return AnalyzeCloudSystem(FileSystem as CloudFileSystem);
      }
      else if(FileSystem is FileSystem)
      {
        return AnalzyeLocalFileSystem(FileSystem as FileSystem);
      }

      return null;
    }
  }
}
