using System.Runtime.Serialization;

namespace CYVIVEX.Kernel.Geography
{
    /// <summary>
    /// This is CYVIVEX.Kernel.Geography, not the V252 Geography used by GeographyPropertyValueRecord.
    /// </summary>
    [DataContract]
    public class Geography
    {
    }
}
