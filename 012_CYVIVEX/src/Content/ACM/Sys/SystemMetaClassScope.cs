/*
 * Serves as the base for scopes fixed by the system. Subclasses supply the target meta class, a
 * constant UID and their classification interfaces. This class makes UID and TargetMetaClass
 * read-only by throwing NotSupportedException from their setters. Record updates are always
 * refused, and the scope's own meta class is the shared scope meta class resolved from the
 * environment. Classification checks look at the subclass list first, then fall back to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Content.ACM.Sys
{
    abstract public class SystemMetaClassScope : MetaClassScope
    {
        abstract protected MetaClass SystemTargetMetaClass { get; }
        abstract protected Guid SystemUID { get; }
        /// <summary>
        /// The internal setter throws, so UID always equals SystemUID.
        /// </summary>
        public override Guid UID
        {
            get
            {
                return SystemUID;
            }

            internal set
            {
                throw new NotSupportedException("Setting of the Targetmetaclass is not allowed for a SystemScope");
            }
        }
        abstract protected List<MetaClass> ImplementedClassificatoinInterfaces();
        public override MetaClass TargetMetaClass
        {
            get
            {
                return SystemTargetMetaClass;
            }
            set
            {
                throw new NotSupportedException("Setting of the Targetmetaclass is not allowed for a SystemScope");
            }
        }
        public override MetaClass MetaClass
        {
            get { return MetaClassScope.SystemMetaClass(Environment); }
        }
        /// <summary>
        /// A fresh list is built on every read. It is empty when the subclass returns null or no
        /// entries.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                CYVIVEXClassList<MetaClass> classifications = new CYVIVEXClassList<MetaClass>();
                List<MetaClass> implemented = ImplementedClassificatoinInterfaces();
                if (implemented != null && implemented.Count > 0)
                {
                    classifications.AddRange(implemented);
                }
                return classifications;
            }
        }

        /// <summary>
        /// Contains uses MetaClass equality. Subclasses build a new classification object on each
        /// call, so a match depends on how MetaClass compares instances. Without a match, the base
        /// check decides.
        /// </summary>
        public override bool ImplementsInterface(MetaClass classification)
        {
            List<MetaClass> implemented = ImplementedClassificatoinInterfaces();
            if (implemented != null && implemented.Count > 0 && implemented.Contains(classification))
            {
                return true;
            }
            return base.ImplementsInterface(classification);
        }
        public override bool RecordUpdateAllowed { get { return false; } }
    }
}
