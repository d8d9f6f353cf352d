using System;
using CYVIVEX.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.UIBase
{
    /// <summary>
    /// The data of an object dragged between controls: DataString names the object by its meta
    /// class and its own UID ("{meta class UID};{UID}"), so the drop target loads it again from its
    /// environment.
    /// </summary>
    public class OLEDragDropObject
    {
        private const char SEPARATOR = ';';

        public string DataString { get; set; }

        /// <summary>
        /// Loads the object a drop string names; null when the string is malformed or the meta
        /// class or object is unknown to the environment.
        /// </summary>
        public static BaseClass LoadObjectFromOLEDropString(CYVIVEXEnvironment environment, string dropString)
        {
            if (environment == null || String.IsNullOrEmpty(dropString))
                return null;

            string[] parts = dropString.Split(SEPARATOR);
            Guid metaClassUID, uid;
            if (parts.Length != 2 || !Guid.TryParse(parts[0], out metaClassUID) || !Guid.TryParse(parts[1], out uid))
                return null;

            IUBIKDataFactory factory = environment.CYVIVEXDataFactory();
            MetaClass metaClass = factory?.MetaClass(metaClassUID);
            if (metaClass == null)
                return null;

            return factory.GetBaseObject(metaClass, uid);
        }
    }
}
