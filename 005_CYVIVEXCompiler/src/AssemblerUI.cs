/*
 * Generates the C# source text of a WPF property-host class for one metaclass. AssembleMetaClassUI
 * stacks four snippets. The header opens the namespace and the class, declares one control field
 * per property and writes a constructor that creates those controls. Then come the CYVIVEXObject
 * property and one typed accessor per property, and the footer closes the class and the namespace.
 * Every per-property snippet walks mc.MetaProperties in the same order with the same
 * CreateCustomPropertyCode filter, so fields, constructor lines and accessors match by name.
 */
namespace CYVIVEX.Compiler
{
    using CYVIVEX.Kernel;
    using System.Text;
    using System;

    public class AssemblerUI
    {
        public string AssembleMetaClassUI(CYVIVEX.Kernel.MetaClass mc)
        {
            StringBuilder sb = new StringBuilder();

            // Order matters: the header leaves the class body open, the two property snippets land
            // inside it, and the footer's braces close the class and then the namespace. Each
            // snippet goes in with AppendLine, so blank lines separate them.
            sb.AppendLine(GetHeaderSnippet(mc));
            sb.AppendLine(GetCYVIVEXObjectPropertySnippet(mc));
            sb.AppendLine(GetPropertySnippet(mc));
            sb.AppendLine(GetFooterSnippet(mc));
            
            return sb.ToString();
        }

        private string GetFooterSnippet(CYVIVEX.Kernel.MetaClass mc)
        {
            StringBuilder sb = new StringBuilder();

            // Closes the class body opened in GetHeaderSnippet, then the namespace; the
            // constructor's brace was already closed there.
            sb.AppendLine("     }");
            sb.AppendLine("}");

            return sb.ToString();
        }

        private string GetHeaderSnippet(CYVIVEX.Kernel.MetaClass mc)
        {
            StringBuilder sb = new StringBuilder();
            // System and non-system metaclasses are generated into two different namespaces, both
            // taken from MetaClass constants.
            if (mc.IsSystemObject)
            {
                sb.AppendLine("namespace " + MetaClass.SYSTEM_UI_RUNTIME_NAMESPACE);
            }
            else
            {
                sb.AppendLine("namespace " + MetaClass.UI_RUNTIME_NAMESPACE);
            }
            sb.AppendLine("{");

            sb.Append("    public class " + mc.Name);
            MetaClass baseMc = mc.Inheritance;
            // A metaclass with no parent derives directly from the generic property host.
            if (baseMc == null)
            {
                 sb.AppendLine(" : CYVIVEX.WPF.Controls.MetaProperties.CmpMetaPropertyHost");
            }
            else
            {
                // A parent that is a system object but whose ClassType is none of the five listed
                // kinds also gets the generic host; any other parent's RuntimeUITypeName becomes
                // the base type.
                if ((baseMc.ClassType != MetaClassTypes.System && baseMc.ClassType != MetaClassTypes.CYVIVEXObject
                    && baseMc.ClassType != MetaClassTypes.CoreBusines
                    && baseMc.ClassType != MetaClassTypes.Logging && baseMc.ClassType != MetaClassTypes.RootSystem) && baseMc.IsSystemObject)
                {
                    sb.AppendLine(" : CYVIVEX.WPF.Controls.MetaProperties.CmpMetaPropertyHost");
                }
                else
                {
                    sb.AppendLine(" : " + mc.Inheritance.RuntimeUITypeName);
                }
                
            }
            sb.AppendLine("    {");
            sb.AppendLine(GetDeclarationSnippet(mc));
            sb.AppendLine();
            sb.AppendLine("        //Class " + mc.Name + " (" + mc.Description + ")");
            // Every class with a parent gets an explicit ": base()" call, even when the branch
            // above chose the generic host as its base.
            if (mc.Inheritance == null)
            {
                sb.AppendLine("        public " + mc.Name + "()");
            }
            else 
            {
                sb.AppendLine("        public " + mc.Name + "() : base()");
            }
            sb.AppendLine("        {");
            sb.AppendLine(GetInstantiationSnippet(mc));
            sb.AppendLine("        }");
            return sb.ToString();
        }

        private string GetDeclarationSnippet(CYVIVEX.Kernel.MetaClass mc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("        //Member declaration");
            // Backing field for the CYVIVEXObject property, typed as the metaclass's runtime type.
            sb.AppendLine("        private " + mc.RuntimeTypeName + " m_CurrentObject;");
            foreach(CYVIVEX.Kernel.MetaProperty mp in mc.MetaProperties)
            {
                // For a property named Title of type NVarchar this writes "private
                // CYVIVEX.WPF.Controls.MetaProperties.CmpMPString m_Title;", the field the
                // constructor fills and the accessor reads.
                if (CreateCustomPropertyCode(mp))
                {
                    sb.AppendLine("        private " + GetMetaPropertyDisplayType(mp) + " m_" + mp.Name + ";");
                }
            }
            return sb.ToString();
        }

        private bool CreateCustomPropertyCode(CYVIVEX.Kernel.MetaProperty mp)
        {
            // Null entries and DataValue properties get no field, control or accessor; every other
            // property type does.
            return mp != null && mp.PropertyType != CYVIVEX.Kernel.PropertyTypes.DataValue;
        }

        /// <summary>
        /// Each control is created into its field (the field the generated accessors read); it gets
        /// its property name and is then added to MetaPropertyControls.
        /// </summary>
        private string GetInstantiationSnippet(CYVIVEX.Kernel.MetaClass mc)
        {
            // Controls are created and registered in the order of mc.MetaProperties.
            StringBuilder sb = new StringBuilder();
            foreach(CYVIVEX.Kernel.MetaProperty mp in mc.MetaProperties)
            {
                if (CreateCustomPropertyCode(mp))
                {
                    sb.AppendLine("             m_" + mp.Name + " = new " + GetMetaPropertyDisplayType(mp) + "();");
                    sb.AppendLine("             m_" + mp.Name + ".PropertyName = \"" + mp.Name + "\";");
                    sb.AppendLine("             this.MetaPropertyControls.Add(m_" + mp.Name + ");");
                }                
            }
            return sb.ToString();
        }

        /// <summary>
        /// Emits a loop that creates IndexCount controls for one property, all sharing its
        /// PropertyName and told apart by Index 0 to IndexCount-1; the count is written in as a
        /// literal, so IndexCount 3 gives "i &lt; 3". Each control lives in a loop-local variable,
        /// so afterwards it is reachable only through MetaPropertyControls.
        /// </summary>
        private string GetIndexInstantiationSnippet(CYVIVEX.Kernel.MetaProperty mp)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("             //Create " + mp.IndexCount.ToString() + " Indexproperties for " + mp.Name);
            sb.AppendLine("             for (int i = 0; i < " + mp.IndexCount.ToString() + "; i++)");
            sb.AppendLine("             {");
            string iname = "m_" + mp.Name + "_idx";
            sb.AppendLine("                 " + GetMetaPropertyDisplayType(mp) + " " + iname + " = new " + GetMetaPropertyDisplayType(mp) + "();");
            sb.AppendLine("                 " + iname + ".PropertyName = \"" + mp.Name + "\";");
            sb.AppendLine("                 " + iname + ".Index = i;");
            sb.AppendLine("                 this.MetaPropertyControls.Add(" + iname + ");");
            sb.AppendLine("             }");

            return sb.ToString();
        }

        /// <summary>
        /// Exposes the current object, typed as the class's runtime type, under the fixed name
        /// CYVIVEXObject.
        /// </summary>
        private string GetCYVIVEXObjectPropertySnippet(CYVIVEX.Kernel.MetaClass mc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("        public " + mc.RuntimeTypeName + " CYVIVEXObject ");
            sb.AppendLine("        {");
            sb.AppendLine("            get");
            sb.AppendLine("            {");
            sb.AppendLine("                return m_CurrentObject;");
            sb.AppendLine("            }");
            sb.AppendLine("            set");
            sb.AppendLine("            {");
            sb.AppendLine("                m_CurrentObject = value;");
            sb.AppendLine("            }");
            sb.AppendLine("        }");

            return sb.ToString();
        }

        private string GetPropertySnippet(CYVIVEX.Kernel.MetaClass mc)
        {
            StringBuilder sb = new StringBuilder();
            foreach(CYVIVEX.Kernel.MetaProperty mp in mc.MetaProperties)
            {
                if (CreateCustomPropertyCode(mp))
                {
                    // The accessor's type is the text of GetSystemType.ToString(), and the getter
                    // casts the control's Value to it, so the generated code compiles only if that
                    // text is a valid C# type name.
                    sb.AppendLine("        public " + mp.GetSystemType.ToString() + " " + mp.Name);
                    sb.AppendLine("        {");
                    sb.AppendLine("            get");
                    sb.AppendLine("            {");
                    sb.AppendLine("                return (" + mp.GetSystemType.ToString() + ")m_" + mp.Name + ".Value;");
                    sb.AppendLine("            }");
                    sb.AppendLine("            set");
                    sb.AppendLine("            {");
                    sb.AppendLine("                m_" + mp.Name + ".Value = value;");
                    sb.AppendLine("            }");
                    sb.AppendLine("        }");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Maps each property type to the name of its editor control; DataValue, Text and Byte
        /// share the string editor with NVarchar, and any type not listed gives an empty string.
        /// </summary>
        private string GetMetaPropertyDisplayType(CYVIVEX.Kernel.MetaProperty mp)
        {
            string displayType = "";
            switch (mp.PropertyType)
            {
                case CYVIVEX.Kernel.PropertyTypes.NVarchar: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPString"; break;
                case CYVIVEX.Kernel.PropertyTypes.Boolean: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPBoolean"; break;
                case CYVIVEX.Kernel.PropertyTypes.Integer: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPInt32"; break;
                case CYVIVEX.Kernel.PropertyTypes.Double: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPDouble"; break;
                case CYVIVEX.Kernel.PropertyTypes.DateTime: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPDateTime"; break;
                case CYVIVEX.Kernel.PropertyTypes.Guid: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPGUID"; break;
                case CYVIVEX.Kernel.PropertyTypes.Reference: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPFileReference"; break;
                case CYVIVEX.Kernel.PropertyTypes.GeoData: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPGeoData"; break;
                case CYVIVEX.Kernel.PropertyTypes.DataValue: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPString"; break;
                case CYVIVEX.Kernel.PropertyTypes.Text: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPString"; break;
                case CYVIVEX.Kernel.PropertyTypes.Byte: displayType = "CYVIVEX.WPF.Controls.MetaProperties.CmpMPString"; break;
            }            
            return displayType;
        }
    }
}
