/*
 * Error log entry built on WarningLogInformation that carries an exception and a stack trace
 * string. Its text adds the exception's assembly-qualified type name and the stack trace between
 * marker lines.
 */
using System;
using System.Text;

namespace CYVIVEX.Kernel.Logging
{
  public class ExceptionLogInformation : WarningLogInformation
  {
    public ExceptionLogInformation()
    {
    }

    public virtual string Stacktrace { get; internal set; }

    public Exception Exception { get; internal set; }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.AppendLine("=== EXCEPTION ===");
      builder.Append(ToStringNoHeader());
      return builder.ToString();
    }

    protected override string ToStringNoHeader()
    {
      StringBuilder builder = new StringBuilder();

      builder.Append(base.ToStringNoHeader());
      if (Exception != null)
      {
        builder.AppendLine();
        builder.AppendLine("Type: " + GetText(Exception.GetType().AssemblyQualifiedName));
      }

      // The printed trace comes from the Stacktrace property, not from Exception, so it appears
      // only when Stacktrace itself is set; otherwise an unknown line is written.
      if (Stacktrace != null)
      {
        builder.AppendLine();
        builder.AppendLine("--- StackTrace ---");
        builder.AppendLine(GetText(Stacktrace));
        builder.AppendLine("--- End of StackTrace ---");
      }
      else
      {
        builder.AppendLine("StackTrace:     unknown");
      }

      return builder.ToString();
    }
  }
}
