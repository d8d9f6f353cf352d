/*
 * A scope that refuses to produce content abstracts: both CreateContentAbstract overloads and the
 * two protected factory overrides throw, the DefinedFor checks return -1, and the interface and
 * meta-definition checks return false. A static helper recognizes one particular meta class by its
 * UID.
 */
using System;
using CYVIVEX;
using CYVIVEX.Kernel;
using CYVIVEX.Content;

namespace CYVIVEX.Content.ACM
{
    public class AbstractScope : ContextScope
    {
        /// <summary>
        /// Static, so IsSystemMetaClass can compare against it without needing a scope instance.
        /// </summary>
        private static Guid METACLASS_UID = new Guid("0076F434-08C5-4E77-B36F-42EA2FB3AB22");

        /// <summary>
        /// A null meta class yields false rather than an exception; otherwise the match is by UID
        /// alone, so any MetaClass object carrying that UID qualifies.
        /// </summary>
        static internal bool IsSystemMetaClass(MetaClass metaClass)
        {
            if(metaClass != null)
            {
                return metaClass.UID.Equals(METACLASS_UID);
            }
            return false;
        }

        public override IScopedContentAbstract CreateContentAbstract(IContentClass content, CYVIVEX.Service.MetaDefinition metaDefinition)
        {
            throw new InvalidOperationException("Not allowed in AbstractScope");
        }

        public override ScopedContentAbstract CreateContentAbstract(ContentClass content, Context context)
        {
            throw new InvalidOperationException("Not allowed in AbstractScope");
        }

        /// <summary>
        /// Returns -1 here and in DefinedForMetaClass, so the scope claims neither content nor meta
        /// classes.
        /// </summary>
        public override int DefinedForContent(ContentClass contentObject)
        {
            return -1;
        }

        public override int DefinedForMetaClass(IMetaClass mc)
        {
            return -1;
        }

        public override bool ImplementsInterface(MetaClass classification)
        {
            return false;
        }

        public override bool InitializeMetaDefinition(IACMMetaDefintion metaDefinition, Context context)
        {
            return false;
        }

        protected override BaseProperty CreateAbstractProperty(ContentClass content, Context context, MetaProperty mProperty)
        {
            throw new NotImplementedException("Not allowed in AbstractScope");
        }

        protected override ScopedContentAbstract CreateContentAbstractInstance(ContentClass content, Context context)
        {
            throw new NotImplementedException("Not allowed in AbstractScope");
        }

        public override Guid ScopeID { get { return Guid.Empty;} }
    }
}
