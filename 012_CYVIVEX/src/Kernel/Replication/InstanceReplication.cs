using System;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel.Replication
{
    /// <summary>
    /// This kind of ReplicationConfiguration will copy a RelationalObject including its PropertyValues, References
    /// and RelationDataObjects, to a new <see cref="RelationalObject"/> instance of a <see cref="MetaClass"/> this
    /// replication instance is configured for 
    /// </summary>
    public class InstanceReplication : ReplicationConfiguration
    {
        #region Constants

        /// <summary>
        /// Fixed <see cref="UID"/> of <see cref="MetaClass"/> DataReplicationObject
        /// </summary>
        public static Guid METACLASS_UID = new Guid("5A076F03-FC0D-4422-9324-74AE5F35A116");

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
        /// Gets the System MetaClass object of InstanceReplication
        /// </summary>
        /// <param name="environment"></param>
        /// <returns></returns>
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            return null;
        }

        #region Public Properties

        /// <summary>
        /// The MetaClass this instance will replicate. This MetaClass may have a base MetaClass that has
        /// its own replication configuration. If so this configuration will be used.
        /// Though a direct instance will be used if its configueed.
        /// </summary>
        public virtual MetaClass TargetMetaClass
        {
            get
            {
                // The target class is stored as a linked object under the system METACLASS
                // property. Any other linked type reads as null.
                BaseClass target = this.GetLinkedObject(SystemStrings.METACLASS);
                if (target != null && target is MetaClass)
                    return (MetaClass)target;
                return null;
            }
            set
            {
                this.SetLinkedObject(SystemStrings.METACLASS, value);
            }
        }

        /// <summary>
        /// gets the MetaClass the instance instance will target
        /// </summary>
        public override MetaClass GetTargetMetaClass()
        {
            return this.TargetMetaClass;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Replicates the given instance based on the configuration.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>		
        public virtual ReplicationResult Replicate(RelationalObject source)
        {
            // The duration is measured for every call, including refused or failed ones, and is
            // stored in the result.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            // A result is always returned. When replication is not allowed, Root stays null and OK
            // keeps its default.
            ReplicationResult replication = new ReplicationResult() { Configuration = this };
            
            if (this.ReplicationAllowed(source))
            {
                try
                {
                    // The replicate is created from the source's own class, not from
                    // TargetMetaClass, so subclass instances keep their concrete class.
                    RelationalObject new_Replicate = CreateNewReplicate(source);
                    if (new_Replicate != null)
                    {
                        // Staging is set before any values are copied, so that every following
                        // change belongs to the same staged processing.
                        new_Replicate.StagedProcessing = StagedProcessingEnabled();
                        replication.Root = new_Replicate;
                        // OK reflects only the property copy; reference and relation outcomes are
                        // reported in their own lists.
                        replication.OK = ReplicateProperties(source, new_Replicate);

                        // References are replicated before relations, and both run after the
                        // properties.
                        replication.References = ReplicateReferences(source, new_Replicate);
                        replication.Relations = ReplicateRelations(source, new_Replicate);
                    }
                }
                catch (Exception e)
                { 
                    // If an exception occurs, the result keeps whatever Root and OK were already
                    // set when it was thrown.
                    CYVIVEXKernel.LogException(611, this, e);
                }
            }
            sw.Stop();
            replication.Duration = sw.Elapsed;
            return replication;

        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Method indicates the whether the replication is allowd or not to prevent replication through the DataReplication on
        /// specified <see cref="RelationalObject"/> instances
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        protected virtual bool ReplicationAllowed(RelationalObject source)
        {
            try
            {
                // Exceptions from the customization hook are logged and treated as not allowed.
                return this.Enabled &&
                    this.InstanceReplicationEnabled(source);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(612, this, e);
            }
            return false;
        }
        /// <summary>
        /// Method called for customizing wheather the source object should be replicated or not
        /// </summary>
        /// <param name="source"></param>
        [MethodCustomizing(true)]
        protected virtual bool InstanceReplicationEnabled(RelationalObject source)
        {
            // The source must be an instance of TargetMetaClass or of a class derived from it.
            return source != null && source.MetaClass != null && this.TargetMetaClass != null && source.MetaClass.IsDerivateOf(this.TargetMetaClass);
        }

        /// <summary>
        /// Method creates the replicate instance for a specified source. <c>CreateNewReplicate</c> can be customized by 
        /// override.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [MethodCustomizing(true)]
        protected virtual RelationalObject CreateNewReplicate(RelationalObject source)
        {
            // The source's class takes priority; TargetMetaClass is used only when the source has
            // none.
            if (source != null && source.MetaClass != null)
                return source.MetaClass.CreateNewInstance(null, true);
            if (this.TargetMetaClass != null)
                return this.TargetMetaClass.CreateNewInstance(null, true);
            return null;
        }


        /// <summary>
        /// Method will be called after new replicate instance has been created to specify if the replication result
        /// should be staged or not 
        /// </summary>
        /// <returns></returns>
        protected virtual bool StagedProcessingEnabled()
        {
            // By default replicates are always staged; override to change this.
            return true;
        }

        #endregion
    }
}
