/*
 * Defines an internal meta class for get-service log entries under a fixed UID. It mirrors the
 * delete log class: its parent is the ServiceLogMetaClass instance passed to the constructor, and
 * it declares no metaproperties. It always reports DocumentedClass.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    internal class ServiceGetLogMetaClass : SystemDesignMetaClass
    {
        private const string NAME = "SERVICE_GET_LOG";
        private const string NAMESPACE = "System.Main.Base";
        private const string DESCRIPTION = "Service Log (Get)";
        /// <summary>
        /// Identity handed to InitUidAndEnvironment; Guid.Parse accepts the upper-case form.
        /// </summary>
        public static new System.Guid UID = System.Guid.Parse("B6BC6312-BCAD-4878-A1AD-C918D2F10D3D");
        /// <summary>
        /// Written only by the constructor; Inheritance returns it unchanged, including null.
        /// </summary>
        private ServiceLogMetaClass _parent;

        public ServiceGetLogMetaClass(CYVIVEXEnvironment environment, ServiceLogMetaClass parent)
        {
            this.InitUidAndEnvironment(ServiceGetLogMetaClass.UID, environment);
            this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // Nothing further is declared after the parent is stored.
            _parent = parent;
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Returns the stored constructor argument.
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
            // Writes are discarded, so DocumentedClass stays the result.
            set { }
        }
    }
}
