using System;

using CYVIVEX.Document;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel.Replication
{
    /// <summary>
    /// Replication that, after the normal instance copy, also points the new document at the
    /// source's local file.
    /// </summary>
    public class DocumentReplication : InstanceReplication
    {
        #region Constants

        /// <summary>
        /// Fixed <see cref="UID"/> of <see cref="MetaClass"/> DocumentReplication
        /// </summary>
        public static Guid METACLASS_UID = new Guid("3BE7D82A-5539-4352-A097-D1043ABD6923");

        #endregion

        #region Private Members

        /// <summary>
        /// These three names are resolved lazily from system strings on first use and then cached
        /// for this instance.
        /// </summary>
        private string mIsLocalPropName;
        private string mFullPathPropName;
        private string mLocalPathPropName;

        #endregion

        /// <summary>
        /// Hides the base method with new, so the result depends on the static type named at the
        /// call site.
        /// </summary>
        internal new static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
                return metaClass.UID.Equals(METACLASS_UID);
            return false;
        }

        /// <summary>
        /// Gets the System MetaClass object of DocumentReplication
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            return null;
        }

        /// <summary>
        /// Method that specifies wheather a <see cref="MetaProperty"/> will be replicated or not
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <returns></returns>
        protected override bool IsValidReplicationMetaProperty(MetaProperty metaProperty)
        {
            // The path and local-flag properties are excluded from the generic property copy
            // because ReplicateDocument sets them itself.
            if (base.IsValidReplicationMetaProperty(metaProperty)  && 
                metaProperty != null && !String.IsNullOrEmpty(metaProperty.Name))
            {
                bool ok = true;

                // get SysNameProperties if requered
                if (mIsLocalPropName == null)
                {
                    ok = Environment.TryGetSystemString(SystemStrings.LOCALDOC, out mIsLocalPropName);
                    ok &= Environment.TryGetSystemString(SystemStrings.LOCALPATH, out mLocalPathPropName);
                    ok &= Environment.TryGetSystemString(SystemStrings.FILEPATH, out mFullPathPropName);
                }

                // check if all PropNames are found
                if (ok)
                {
                    // A property is replicated only if it matches none of the three document
                    // bookkeeping names.
                    return !metaProperty.Name.Equals(mIsLocalPropName) &&
                           !metaProperty.Name.Equals(mFullPathPropName) &&
                           !metaProperty.Name.Equals(mLocalPathPropName);
                }
            }
            // Reached when the base check fails, when the name is empty, or when the system names
            // cannot be resolved.
            return false;
        }

        /// <summary>
        /// Replicates the given instance based on the configuration.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>		
        public override ReplicationResult Replicate(RelationalObject source)
        {
            // The base replication runs first so that a root object exists to receive the document
            // content.
            ReplicationResult replication = base.Replicate(source);
            if (replication != null && replication.Root != null &&
                replication.Root is DocumentClass &&
                source != null && source is DocumentClass)
            {
                // replicate doc content too
                replication.OK &= ReplicateDocument((DocumentClass)source, (DocumentClass)replication.Root);
            }
            return replication;
        }

        /// <summary>
        /// Method indicates the whether the replication is allowd or not to prevent replication through the DataReplication on
        /// specified <see cref="RelationalObject"/> instances
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        protected override bool ReplicationAllowed(RelationalObject source)
        {
            // Non-document sources are refused, so Replicate returns an empty result for them.
            return base.ReplicationAllowed(source) && (source != null && source is DocumentClass);
        }

        /// <summary>
        /// copies the Document Content
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        protected virtual bool ReplicateDocument(DocumentClass source, DocumentClass target)
        {
            if (source != null && target != null)
            {
                string sourcePath = source.DocumentFullPath();
                // Only local documents with a resolved path are handled. Non-local documents and
                // disabled copies need no content copy; a local document without a path fails.
                if (!source.IsLocalDoc)
                    return true;
                if (!String.IsNullOrEmpty(sourcePath))
                {
                    if (!this.DocumentReplicationEnabled(source))
                        return true;
                    // The target is pointed at the source's file path rather than given a separate
                    // copy of the file.
                    target.FullPath = sourcePath;
                    target.IsLocalDoc = true;
                    // Success means that the file the target now resolves to exists on disk.
                    return System.IO.File.Exists(target.DocumentFullPath());
                }
            }
            return false;
        }


        /// <summary>
        /// Method called for customizing wheather the source objescts document should be copied to its target objects document or not
        /// </summary>
        /// <param name="source"></param>
        [MethodCustomizing(true)]
        protected virtual bool DocumentReplicationEnabled(DocumentClass source)
        {
            // Customization hook; by default any non-null source is allowed.
            return source != null;
        }
    }

}
