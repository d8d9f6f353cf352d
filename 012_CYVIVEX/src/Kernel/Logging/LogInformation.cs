/*
 * Base record for every log entry, holding environment details, message, method, assembly and
 * database information, plus the text formatting that derived records share. ToString adds the LOG
 * header around ToStringNoHeader. Derived classes override ToStringNoHeader and extend it by
 * calling the base version first. GetText turns missing values into the word unknown.
 */
using System;
using System.Reflection;
using System.Text;

namespace CYVIVEX.Kernel.Logging
{
  public class LogInformation
  {
    internal const string c_unknown = "unknown";

    /// <summary>
    /// Create a new instance of <see cref="LogInformation"/> class.
    /// </summary>
    public LogInformation()
    {
      // Stamped with local time at the moment the record object is created.
      Timestamp = DateTime.Now;
    }

    public virtual DateTime Timestamp { get; internal set; }

    public virtual string MessageText { get; internal set; }

    public virtual MethodBase Method { get; internal set; }

    public virtual AssemblyInformation Assembly { get; internal set; }

    public virtual DatabaseInformation Database { get; internal set; }

    public virtual string DeviceName { get; internal set; }

    public virtual string UserName { get; internal set; }

    public virtual OperatingSystem OSVersion { get; internal set; }

    public virtual bool Is64BitSystem { get; internal set; }

    /// <summary>
    /// directory of the CYVIVEX installation on the server
    /// </summary>
    public virtual string SystemDirectory { get; set; }

    /// <summary>
    /// Name of the domain the user was logged in or from were the log was issued.
    /// </summary>
    public virtual string Domain { get; set; }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.AppendLine("=== LOG ===");
      builder.AppendLine(ToStringNoHeader());
      return builder.ToString();
    }

    /// <summary>
    /// Null and empty strings both print as unknown; this overload is chosen whenever the argument
    /// is typed as string.
    /// </summary>
    protected string GetText(string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        return c_unknown;
      }

      return text;
    }

    /// <summary>
    /// Other values print through their ToString, and only null becomes unknown, so an empty
    /// ToString result stays empty.
    /// </summary>
    protected string GetText(object obj)
    {
      if (obj == null)
      {
        return c_unknown;
      }

      return obj.ToString();
    }

    /// <summary>
    /// Every general field gets a line, with missing values shown as unknown, while the assembly
    /// and database blocks appear only when those objects are set.
    /// </summary>
    protected virtual string ToStringNoHeader()
    {
      StringBuilder builder = new StringBuilder();

      builder.AppendLine("Domain:\t\t\t" + GetText(Domain));
      builder.AppendLine("Timestamp:\t\t" + Timestamp.ToString());
      // Is64BitSystem prints as 64bit or 32bit, and its default of false gives 32bit.
      builder.AppendLine("System:\t\t\t" + (Is64BitSystem ? "64" : "32") + "bit");
      builder.AppendLine("OS Version:\t\t" + GetText(OSVersion));
      builder.AppendLine("System Dir:\t\t" + GetText(SystemDirectory));
      builder.AppendLine("Message:\t\t" + GetText(MessageText));
      builder.AppendLine("Method:\t\t\t" + GetText(Method));
      builder.AppendLine("Username:\t\t" + GetText(UserName));
      builder.AppendLine();

      if (Assembly != null)
      {
        builder.AppendLine("Assembly:\t\tName:\t\t" + GetText(Assembly.Name));
        builder.AppendLine("\t\t\t\tVersion:\t" + GetText(Assembly.Version));
        builder.AppendLine("\t\t\t\tFilePath:\t" + GetText(Assembly.Filepath));
      }

      if (Database != null)
      {
        builder.AppendLine("Database:\t\tName:\t\t" + GetText(Database.Name));
        builder.AppendLine("\t\t\t\tVersion:\t" + GetText(Database.Version));
        builder.AppendLine("\t\t\t\tServer:\t\t" + GetText(Database.Server));
      }
      return builder.ToString();
    }
  }
}
