/*
 * Debug log entry that adds the BaseClass object being logged to the common LogInformation text.
 * ToString puts a blank line and a DEBUG header before ToStringNoHeader, which derived classes
 * reuse without the header.
 */
using System.Text;

namespace CYVIVEX.Kernel.Logging
{
  public class DebugLogInformation : LogInformation
  {
    public DebugLogInformation()
    {
    }

    public virtual BaseClass CyvivexObject { get; internal set; }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.AppendLine();
      builder.AppendLine("=== DEBUG ===");
      builder.Append(ToStringNoHeader());
      return builder.ToString();
    }

    /// <summary>
    /// The part of the ToString() that doesn't show the headline of the log -> useful for non pure debug output
    /// </summary>
    protected override string ToStringNoHeader()
    {
      StringBuilder builder = new StringBuilder();
      // The base lines come first, then the object's name, description, UID and meta class;
      // missing parts print as unknown through GetText.
      builder.Append(base.ToStringNoHeader());

      if (CyvivexObject != null)
      {
        builder.AppendLine("CYVIVEXObject:\t\tName:\t\t" + GetText(CyvivexObject.Name));
        builder.AppendLine("\t\t\t\tDescription: " + GetText(CyvivexObject.Description));
        builder.AppendLine("\t\t\t\tUID:\t\t" + GetText(CyvivexObject.UID));

        if (CyvivexObject.MetaClass != null)
        {
          builder.AppendLine("\t\t\t\tMetaClass:\t" + GetText(CyvivexObject.MetaClass.Name));
          builder.AppendLine("\t\t\t\tMetaClass-UID: " + GetText(CyvivexObject.MetaClass.UID));
        }
        else
        {
          // An object without a MetaClass still gets a MetaClass line, marked unknown.
          builder.AppendLine("\t\t\t\tMetaClass:\tunknown");
        }
      }
      else
      {
        builder.AppendLine("CYVIVEXObject:\t\tunknown");
      }

      return builder.ToString();
    }
  }
}
