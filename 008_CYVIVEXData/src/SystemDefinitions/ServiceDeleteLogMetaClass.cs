/*
 * Defines an internal meta class for delete-service log entries under a fixed UID. Its parent is
 * the ServiceLogMetaClass instance passed to the constructor, so that instance must be built
 * first. The constructor declares no metaproperties. It only sets identity, strings and the
 * parent. The class type is always DocumentedClass.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    internal class ServiceDeleteLogMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SERVICE_DELETE_LOG";
        private const string NAMESPACE = "System.Main.Base";
        private const string DESCRIPTION = "Service Log (Delete)";
        /// <summary>
        /// Identity passed to InitUidAndEnvironment; written in upper case, which Guid.Parse
        /// accepts.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("53AFC851-E5EF-4E7B-902C-F0E3A5B5C7D1");
        /// <summary>
        /// Set only in the constructor; Inheritance returns it as given, so a null argument yields
        /// null.
        /// </summary>
        private ServiceLogMetaClass _parent;

        public ServiceDeleteLogMetaClass(CYVIVEXEnvironment environment, ServiceLogMetaClass parent)
        {
            this.InitUidAndEnvironment(ServiceDeleteLogMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // No DefineMetaProperties call follows, so this level declares nothing of its own.
            _parent = parent;
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Returns the constructor argument rather than an environment lookup.
                return _parent;
            }
            set
            {
                // Setting the parent throws.
                throw new NotImplementedException();
            }
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.DocumentedClass;
            }
            // Assignments are ignored; DocumentedClass is always returned.
            set { }
        }
    }
}
