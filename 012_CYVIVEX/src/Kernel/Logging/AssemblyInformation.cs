using System.Reflection;

namespace CYVIVEX.Kernel.Logging
{
  /// <summary>
  /// Contains information about and <see cref="Assembly"/> instance.
  /// </summary>
  public class AssemblyInformation
  {
    /// <summary>
    /// Create a new instance of <see cref="AssemblyInformation"/> class using an <see cref="Assembly"/> object.
    /// </summary>
    /// <param name="assembly">Instance that contains assembly information</param>
    public AssemblyInformation(Assembly assembly)
    {
      // A null assembly leaves Name and Filepath null; the log printer shows them as unknown.
      if (assembly != null)
      {
        Name = assembly.FullName;
        // Location can be empty for assemblies loaded from bytes.
        Filepath = assembly.Location;
      }

      // The version is always the unknown marker here and is never read from the assembly.
      Version = LogInformation.c_unknown;
    }

    /// <summary>
    /// Name of the assembly.
    /// </summary>
    public string Name { get; internal set; }

    /// <summary>
    /// Version of the assembly.
    /// </summary>
    public string Version { get; internal set; }

    /// <summary>
    /// Filepath of the assembly.
    /// </summary>
    public string Filepath { get; internal set; }

    /// <summary>
    /// Check sum of the assembly.
    /// </summary>
    public int Checksum { get; internal set; }
  }
}
