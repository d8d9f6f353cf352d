using CYVIVEX.Kernel;

namespace CYVIVEX.Compiler.Assembler
{
    /// <summary>
    /// Base for code generators of one meta property: the property is the referred object, and
    /// its system type names the generated member's type.
    /// </summary>
    internal abstract class MetaPropertyAssembler
        : AssemblerClass
    {
        protected MetaPropertyAssembler(MetaProperty metaProperty)
            : base(metaProperty)
        {
        }

        protected MetaProperty MetaProperty()
        {
            return ReferedCyvivexObject as MetaProperty;
        }

        /// <summary>
        /// The property's description as a // comment; empty when it has none.
        /// </summary>
        protected virtual string PropertyComment()
        {
            return FormatComment(MetaProperty().Description);
        }

        protected virtual string GetMetaPropertyTargetTypeName()
        {
            return MetaProperty().GetSystemType.ToString();
        }
    }
}
