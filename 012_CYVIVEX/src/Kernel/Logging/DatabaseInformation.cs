/*
 * Holds a log entry's database name, version and server; name and server start as unknown, version
 * as null.
 */
using System;

namespace CYVIVEX.Kernel.Logging
{
  public class DatabaseInformation
  {
    public DatabaseInformation()
    {
      Name = "unknown";
      Server = "unknown";
    }

    public string Name { get; internal set; }

    public string Version { get; internal set; }

    public string Server { get; internal set; }
  }
}
