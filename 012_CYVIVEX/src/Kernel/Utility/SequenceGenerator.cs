/*
 * Gets sequential integers by creating and saving a sequence content record in an optional number
 * group. The record is reloaded and its SEQUENCE value read back. The sequence meta class is
 * either passed in or looked up lazily by METACLASS_UID. TrySetSequentialID goes on to write the
 * number into a named property of an owner object.
 */
using System;
using CYVIVEX.Data;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.Utility
{
    public class SequenceGenerator
    {
        public static Guid METACLASS_UID = new Guid("316D5C87-8019-4E6B-9F7D-E497DD0D5BC7");        

        /// <summary>
        /// Guards the lazy lookup of metaClass when one generator is used from several threads.
        /// </summary>
        private object mcLock = new object(); // for thread sync.

        /// <summary>
        /// The environment is read from mc, so a null mc throws before the body runs.
        /// </summary>
        public SequenceGenerator(MetaClass mc)
            : this(mc.Environment)
        {
            this.metaClass = mc;
        }

        public SequenceGenerator(MetaClass mc, string group)
            : this(mc.Environment, group)
        {
            this.metaClass = mc;
        }

        /// <summary>
        /// A null group is stored in NUMERIC_GROUP and passed to CreateSequence like any other
        /// group.
        /// </summary>
        public SequenceGenerator(CYVIVEXEnvironment environment)
        {
            this.Environment = environment;
            this.NumberGroup = null;

        }
        public SequenceGenerator(CYVIVEXEnvironment environment, string group)
        {
            this.Environment = environment;
            this.NumberGroup = group;
        }

        protected string NumberGroup
        {
            get;
            private set;
        }

        protected CYVIVEXEnvironment Environment
        {
            get;
            private set;
        }

        /// <summary>
        /// Looks the meta class up once by METACLASS_UID and then reuses it, unless a constructor
        /// already supplied one.
        /// </summary>
        protected virtual MetaClass GetSequenceMetaClass()
        {
            lock (mcLock)
            {
                if (this.metaClass == null)
                {
                    this.metaClass = this.Environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
                }
            }
            return this.metaClass;
        }

        private const int INVALID = -1;

        private MetaClass metaClass;

        /// <summary>
        /// The order is: set the group, add the creation metadata, try to create the database
        /// sequence for the group, save, then reload. Any exception from CreateSequence is ignored,
        /// so the record is still saved. Returns null if the save fails.
        /// </summary>
        public virtual ContentClass CreateSequenceContent(BaseClass owner = null)
        {
            var mm = GetSequenceMetaClass();
            ContentClass seq = mm.CreateNewInstance() as ContentClass;
            seq.TrySetValue<string>("NUMERIC_GROUP", this.NumberGroup);


            SetAdditionalInformationOnSequence(seq, owner);
            try
            {
                Environment.CYVIVEXDataFactory().CreateSequence(this.NumberGroup);
            }
            catch (Exception)
            {
                 
            }
            if (seq.Save())
            {
                // Reloads the saved record so that the values stored with it can be read back from
                // this instance.
                Environment.CYVIVEXDataFactory().ReloadRecord(seq);
                return seq;
            }
            return null;
        }

        /// <summary>
        /// On failure, sequence is -1 and the result is false.
        /// </summary>
        public virtual bool TryCreateNewSequentialID(BaseClass owner, out int sequence)
        {
            sequence = INVALID;
            var result = CreateSequenceContent(owner);
            if (result != null)
            {
                if (result.TryGetValue<int>("SEQUENCE", out sequence))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryCreateNewSequentialID(out int sequence)
        {
            return TryCreateNewSequentialID(null, out sequence);
        }

        /// <summary>
        /// Returns false without creating a record if owner is null or propertyName is empty. If
        /// the owner's property cannot be set, the sequence record is already saved and sequence
        /// still holds the new number, although the result is false.
        /// </summary>
        public bool TrySetSequentialID(BaseClass owner, string propertyName, out int sequence)
        {
            sequence = INVALID;
            if (owner != null)
            {
                if (!string.IsNullOrEmpty(propertyName))
                {
                    if (TryCreateNewSequentialID(owner, out sequence))
                    {
                        if (owner.TrySetValue<int>(propertyName, sequence))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Stamps the creation time, links the current session, and links the owner when one is
        /// given.
        /// </summary>
        protected virtual void SetAdditionalInformationOnSequence(ContentClass instance, BaseClass owner = null)
        {
            if (instance != null)
            {
                instance.StampCreationTime();
                instance.SetLinkedObject(SystemStrings.CREATESESSION, Environment.CurrentSession());
                if (owner != null)
                {
                    instance.SetLinkedObject(SystemStrings.OWNER, owner);
                }
            }
        }

    }
}
