using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Metaklasse für eine benutzerdefinierte Klasse
    /// </summary>
    public class CustomMetaClass : MetaClass
    {
        public CustomMetaClass() : base()
        { }

    }
}
