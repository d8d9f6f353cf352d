using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Content;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Non-generic base so serializers can resolve TreeItem&lt;CyvivexContent&gt; through the known
    /// type list.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(TreeItem<CyvivexContent>))]
    [KnownType(typeof(TreeItem<CyvivexContent>))]
    public class TreeItemBase
    {
        public TreeItemBase() { }
    }
}
