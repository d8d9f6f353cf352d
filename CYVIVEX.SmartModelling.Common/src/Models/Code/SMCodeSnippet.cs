/*
 * Base of the four snippet kinds: it carries the snippet's default and custom code text, an
 * inheritance string and two flags, all written with the model. The subclasses add no members of
 * their own.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Code
{
    /// <summary>
    /// Base of the code snippet models (see ISMCodeSnippet).
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class SMCodeSnippet : SMObject, ISMCodeSnippet
    {
        [DataMember]
        public string Inheritance { get; set; }

        [DataMember]
        public string DefaultCode { get; set; }

        [DataMember]
        public string CustomCode { get; set; }

        [DataMember]
        public bool IsOverridden { get; set; }

        [DataMember]
        public bool IsInherited { get; set; }
    }
}
