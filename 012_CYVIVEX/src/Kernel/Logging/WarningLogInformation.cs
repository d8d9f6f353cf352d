/*
 * Warning log entry that extends the debug entry with a message ID, the customizing assembly's
 * details and a kernel version, all set only inside this assembly. ToString wraps the body in a
 * blank line and a "=== WARNING ===" header. ToStringNoHeader builds the body from the base body
 * plus the warning fields, so subclasses can reuse it under their own header.
 */
using System.Text;
namespace CYVIVEX.Kernel.Logging
{
    public class WarningLogInformation : DebugLogInformation
    {
        public WarningLogInformation()
        {

        }
        public virtual int MessageID { get; internal set; }
        public virtual AssemblyInformation CustomizingAssembly { get; internal set; }
        public virtual string KernelVersion { get; internal set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine ("=== WARNING ===");
            sb.AppendLine(ToStringNoHeader());

            return sb.ToString();
        }

        /// <summary>
        /// The base body comes first, then the warning-specific lines. KernelVersion is not
        /// included in this text.
        /// </summary>
        protected override string ToStringNoHeader()
        {
            StringBuilder sb = new StringBuilder ();

            sb.AppendLine(base.ToStringNoHeader());
            sb.AppendLine ("Message ID:     " + GetText (MessageID));
            // When no customizing assembly is set, a single "unknown" line replaces the three
            // detail lines.
            if (CustomizingAssembly != null) {
                sb.AppendLine ("CustomizingAssembly: Name:     " + GetText (CustomizingAssembly.Name));
                sb.AppendLine ("                     Version:  " + GetText (CustomizingAssembly.Version));
                sb.AppendLine ("                     FilePath: " + GetText (CustomizingAssembly.Filepath));
            } else {
                sb.AppendLine("CustomizingAssembly: unknown");
            }

            return sb.ToString();
        }
    }
}
