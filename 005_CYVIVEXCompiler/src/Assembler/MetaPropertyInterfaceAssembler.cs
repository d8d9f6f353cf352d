/*
 * Builds the C# interface declaration text for one meta property. InnerCodeSnippet overrides the
 * base assembler's snippet to emit the property's comment and a get/set property. When IndexCount
 * is positive, it also appends IndexValueSnippet's GET_/SET_ accessors, which take an int index.
 * Both methods return an empty string when MetaProperty() is null.
 */
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Compiler.Assembler
{
    internal class MetaPropertyInterfaceAssembler
        : MetaPropertyAssembler
    {
        public MetaPropertyInterfaceAssembler(MetaProperty metaProperty)
            : base(metaProperty)
        {
        }

        protected virtual string IndexValueSnippet()
        {
            var strBuild = new StringBuilder();

            if (MetaProperty() != null)
            {

                string typeName = MetaProperty().GetSystemType.ToString();
                // The accessors use the system type, not the target type name used for the
                // property; for a System.Int32 property whose Name() is Width this writes
                // "System.Int32 GET_Width(int index);".
                strBuild.AppendLine(typeName + " GET_" + Name() + "(int index);");
                strBuild.AppendLine("void SET_" + Name() + "(int index, " + typeName + " value);");

            }

            return strBuild.ToString();
        }

        protected override string InnerCodeSnippet()
        {
            var strBuild = new StringBuilder();

            if (MetaProperty() != null)
            {
                strBuild.AppendLine(PropertyComment());
                strBuild.AppendLine(GetMetaPropertyTargetTypeName() + " " + Name() + " { get; set; }");

                if (MetaProperty().IndexCount > 0)
                {
                    strBuild.Append(IndexValueSnippet());
                }
            }

            return strBuild.ToString();
        }
    }
}
