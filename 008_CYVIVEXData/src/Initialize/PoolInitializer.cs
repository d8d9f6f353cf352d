using System;
using System.Data.Common;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Provides functionality to initialize the pool database.
    /// </summary>
    internal class PoolInitializer : IPoolInitializer
    {
        /// <summary>
        /// Gets or sets a reference to the CYVIVEXDataFactory instance.
        /// </summary>
        protected CYVIVEXDataFactory Factory { get; set; }

        /// <summary>
        /// Gets or sets the meta meta class descriptor.
        /// </summary>
        /// <value>The descriptor of the meta meta class.</value>
        public MetaMetaClass MetaMetaClass { get; set; }

        /// <summary>
        /// Gets or sets the meta meta property descriptor.
        /// </summary>
        /// <value>The descriptor of the meta meta property.</value>
        public MetaMetaClass MetaMetaProperty { get; set; }

        /// <summary>
        /// Gets or sets a reference to the selective list initializer instance.
        /// </summary>
        /// <value>The ISelectiveListInitializer instance used by this object.</value>
        protected ISelectiveListInitializer SelectiveListInitializer { get; set; }

        /// <summary>
        /// Creates a new instance of the PoolInitializer class.
        /// </summary>
        /// <param name="factory">Data factory instance the pool stucture should be initialized for.</param>
        /// <param name="selListInitializer">Reference to a list initializer instance for initializing system selective list.</param>
        public PoolInitializer(CYVIVEXDataFactory factory, ISelectiveListInitializer selListInitializer)
        {
            // The factory and the selective list initializer are used as given; Initialize
            // dereferences both.
            this.Factory = factory;
            this.SelectiveListInitializer = selListInitializer;
        }

        /// <summary>
        /// Initializes the pool.
        /// </summary>
        /// <returns>Returns true if initialization was successful; otherwise false.</returns>
        public virtual bool Initialize()
        {
            try
            {
                // A separate copy of the class list is kept for the insert step after the pool
                // structure is built from the full list.
                CYVIVEXClassList<MetaClass> builedMetaClasses = new CYVIVEXClassList<MetaClass>();
                CYVIVEXClassList<MetaClass> allMetaClasses = new CYVIVEXClassList<MetaClass>();
                // The two meta meta classes are put first so they come ahead of the factory's own
                // classes.
                allMetaClasses.Add(MetaMetaClass);
                allMetaClasses.Add(MetaMetaProperty);
                // AddRangeUnique keeps the meta meta classes from being added twice if the factory
                // also returns them.
                allMetaClasses.AddRangeUnique(Factory.AllMetaClasses());

                foreach (MetaClass mClass in allMetaClasses)
                {
                    builedMetaClasses.Add(mClass);
                }

                //Make deletions and initializtion of pool structure
                Factory.ClearPool(true);
                //Create tables and views
                Factory.InitPoolStructure(allMetaClasses);

                // Order matters: structure first, then selective lists, meta classes, meta
                // properties and classifications, each inserted into tables that must already
                // exist.
                foreach (SelectiveList selList in SelectiveListInitializer.SystemSelectiveLists)
                {
                    Factory.AddItemToPool(selList);
                }

                //Insert meta classes
                foreach (MetaClass mClass in builedMetaClasses)
                {
                    Factory.AddItemToPool(mClass);
                }

                //Insert meta properties
                foreach (MetaProperty mProperty in MetaMetaClass.MetaProperties)
                {
                    Factory.AddItemToPool(mProperty);
                }

                foreach (MetaProperty mProperty in MetaMetaProperty.MetaProperties)
                {
                    Factory.AddItemToPool(mProperty);
                }

                // INITIALIZE CLASSIFICATION HERE
                foreach (MetaClass classification in SystemClassifications.GetInitialSystemClassifications(Factory.Environment))
                {
                    Factory.AddItemToPool(classification);
                }

                // Any exception in any step is logged and reported as false; items inserted before
                // the failure stay in the pool.
                return true;
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException((int)ErrorCodes.ERROR_CYVIVEX_POOLINITIALIZER_INITIALIZE, this, exc);
            }
            return false;
        }
    }
}
