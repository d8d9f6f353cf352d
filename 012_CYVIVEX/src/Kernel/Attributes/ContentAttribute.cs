using System;

namespace CYVIVEX.Kernel.Attributes
{
    /// <summary>
    /// Die Klasse stellt die Fabrik (Factory) für die technischen Metadaten der Klasse <c>CYVIVEX.Kernel.Attributes.Attribute</c>.
    /// </summary>
    /// <seealso cref="CYVIVEX.Kernel.Content.ContentObject" />
    public class ContentAttribute : CYVIVEXAttribute
    {
        /// <summary>
        /// Returns the technical MetaClass for instances of the class <c>CYVIVEX.Kernel.Attributes.Attribute</c>.
        /// </summary>
        /// <param name="environment">Objekt-Umgebung</param>
        /// <returns>CYVIVEX technical Class</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // Returns null when environment is null, instead of throwing. This is the technical
            // MetaClass registered for SystemObjects.ATTRIBUTE.
            return environment?.GetSystemMetaClass(SystemObjects.ATTRIBUTE);
        }
    }
}
