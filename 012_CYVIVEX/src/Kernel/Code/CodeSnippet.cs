/*
 * Keeps a code snippet as a content object whose description, menu category, shortcut and code are
 * read from and written to named string properties, and exports it in two formats. ExportToVS
 * writes one Visual Studio snippet file per instance of a given meta class using ExportToXml.
 * ExportToVSCode does the same with ExportToJson, which fills the nested JsonSnippet type and
 * wraps it in an object keyed by the short text. The static helpers look up or recognise the meta
 * class by the fixed METACLASS_UID.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.Code
{
    public class CodeSnippet : ContentClass
    {
        /// <summary>
        /// Identifies the system meta class; SystemMetaClass looks it up by this value and
        /// IsSystemMetaClass compares against it.
        /// </summary>
        public static Guid METACLASS_UID = new Guid("0217E76E-D39E-4D9C-9384-FBE3A93B4029");

        /// <summary>
        /// Description
        /// </summary>
        public virtual string ShortText
        {
            // Returns null when the object has no string property SHORT_TEXT, so callers cannot
            // tell a missing property from an empty value.
            get
            {
                BaseProperty property;
                if (TryGetProperty("SHORT_TEXT", typeof(string), out property))
                {
                    return ((Property<string>)property).Value;
                }
                return null;
            }
            // Does nothing when the property is missing, so the assignment is silently lost.
            set
            {
                BaseProperty property;
                if (TryGetProperty("SHORT_TEXT", typeof(string), out property))
                {
                    ((Property<string>)property).Value = value;
                }
            }
        }

        /// <summary>
        /// Menu where is listed in VisualStudio.
        /// Separator >|<
        /// </summary>
        public virtual string Category
        {
            get
            {
                BaseProperty property;
                if (TryGetProperty("MENU_CATEGORY", typeof(string), out property))
                {
                    return ((Property<string>)property).Value;
                }
                return null;
            }
            set
            {
                BaseProperty property;
                if (TryGetProperty("MENU_CATEGORY", typeof(string), out property))
                {
                    ((Property<string>)property).Value = value;
                }
            }
        }

        /// <summary>
        /// Splits Category on the single character '|', without trimming. For example "Tools|Data"
        /// gives ["Tools", "Data"]. A null or empty category gives an empty array rather than null.
        /// </summary>
        public virtual string[] GetCategories()
        {
            var txt = this.Category;

            if (!string.IsNullOrEmpty(txt))
            {
                return txt.Split('|');
            }
            return new string[0];
        }

        /// <summary>
        /// Shortcut typed in VS
        /// </summary>
        public virtual string Shortcut
        {
            get
            {
                BaseProperty property;
                if (TryGetProperty("SHORTCUT", typeof(string), out property))
                {
                    return ((Property<string>)property).Value;
                }
                return null;
            }
            set
            {
                BaseProperty property;
                if (TryGetProperty("SHORTCUT", typeof(string), out property))
                {
                    ((Property<string>)property).Value = value;
                }
            }
        }

        /// <summary>
        /// C# Code of snippet
        /// </summary>
        public virtual string Snippet
        {
            get
            {
                BaseProperty property;
                if (TryGetProperty("SNIPPET", typeof(string), out property))
                {
                    return ((Property<string>)property).Value;
                }
                return null;
            }
            set
            {
                BaseProperty property;
                if (TryGetProperty("SNIPPET", typeof(string), out property))
                {
                    ((Property<string>)property).Value = value;
                }
            }
        }
        
        /// <summary>
        /// Internal singleton object used for retaining a menu item used during codesnippet execution. Needed to update IsChecked() property of menu item.
        /// </summary>
        public static object ExclusiveAccessCodeSnippetMenuItem
        {
            // Static, so one value is shared by every snippet and every caller in the process.
            get;
            set;
        }

        /// <summary>
        /// Gibt die System-MetaClass dieser Klasse zurück
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // A null environment yields null instead of an exception.
            if (environment == null)
            {
                return null;
            }
            return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
        }

        /// <summary>
        /// Gibt zurück, ob die MetaClass die System-MetaClass dieser Klasse ist
        /// </summary>
        /// <param name="metaClass"></param>
        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
                return metaClass.UID.Equals(METACLASS_UID);
            else
                return false;
        }

        /// <summary>
        /// Creates or overwrites one file per instance, named after the snippet's ID with the
        /// extension ".code-snippets". Each instance returned by AllInstances is cast to
        /// CodeSnippet, so an instance of another type ends the loop with an InvalidCastException.
        /// </summary>
        public static void ExportToVSCode(DirectoryInfo directory, MetaClass mc)
        {
            string path = directory.ToString();
            foreach (CodeSnippet snippet in mc.AllInstances(null))
            {
                using (FileStream fs = File.Create(path + "/" + snippet.ID + ".code-snippets"))
                {
                    byte[] info = new UTF8Encoding(true).GetBytes(snippet.ExportToJson());
                    fs.Write(info, 0, info.Length);
                }
            }
        }

        /// <summary>
        /// Works like ExportToVSCode, but writes the XML from ExportToXml to files with the
        /// extension ".snippet".
        /// </summary>
        public static void ExportToVS(DirectoryInfo directory, MetaClass mc)
        {
            string path = directory.ToString();
            foreach (CodeSnippet snippet in mc.AllInstances(null))
            {
                using (FileStream fs = File.Create(path + "/" + snippet.ID + ".snippet"))
                {
                    byte[] info = new UTF8Encoding(true).GetBytes(snippet.ExportToXml());
                    fs.Write(info, 0, info.Length);
                }
            }
        }

        /// <summary>
        /// Builds the Visual Studio snippet layout CodeSnippets &gt; CodeSnippet (Format 1.0.0)
        /// &gt; Header (Title from ShortText, Shortcut) and Snippet &gt; Code (Language CSharp).
        /// The code goes into a CDATA section, so characters such as '&lt;' in the snippet need no
        /// escaping.
        /// </summary>
        public virtual string ExportToXml()
        {
            XmlDocument xDoc = new XmlDocument();

            XmlNode declaration = xDoc.CreateXmlDeclaration("1.0", "utf-8", "");
            xDoc.AppendChild(declaration);

            XmlNode snippetsNode = xDoc.CreateElement("CodeSnippets");
            XmlAttribute xmlns = xDoc.CreateAttribute("xmlns");
            xmlns.Value = "http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet";
            snippetsNode.Attributes.Append(xmlns);
            xDoc.AppendChild(snippetsNode);

            XmlNode snippetNode = xDoc.CreateElement("CodeSnippet");
            XmlAttribute format = xDoc.CreateAttribute("Format");
            format.Value = "1.0.0";
            snippetNode.Attributes.Append(format);
            snippetsNode.AppendChild(snippetNode);

            XmlNode headerNode = xDoc.CreateElement("Header");
            snippetNode.AppendChild(headerNode);

            XmlNode titleNode = xDoc.CreateElement("Title");
            titleNode.InnerText = this.ShortText;
            headerNode.AppendChild(titleNode);

            XmlNode shortcutNode = xDoc.CreateElement("Shortcut");
            shortcutNode.InnerText = this.Shortcut;
            headerNode.AppendChild(shortcutNode);

            XmlNode snippetNode2 = xDoc.CreateElement("Snippet");
            snippetNode.AppendChild(snippetNode2);

            XmlNode codeNode = xDoc.CreateElement("Code");
            XmlAttribute language = xDoc.CreateAttribute("Language");
            language.Value = "CSharp";
            codeNode.Attributes.Append(language);
            snippetNode2.AppendChild(codeNode);

            // The snippet text goes in unchanged as the body of the Code element.
            XmlNode cDataNode = xDoc.CreateCDataSection(this.Snippet);
            codeNode.AppendChild(cDataNode);

            return xDoc.OuterXml;
        }

        /// <summary>
        /// VS Code expects an object keyed by the snippet name. The short text is serialized as a
        /// JSON string for that key.
        /// </summary>
        public virtual string ExportToJson()
        {
            // For ShortText "Log line", the result has four lines: "{", the serialized key "Log
            // line" followed by ":", the serialized JsonSnippet, and "}".
            string json;

            JsonSnippet snippet = new JsonSnippet();
            // Body and prefix are arrays with exactly one element, the whole snippet text and the
            // shortcut respectively.
            snippet.body = new string[] { this.Snippet };
            snippet.description = this.ShortText;
            snippet.prefix = new string[] { this.Shortcut };

            CYVIVEX.Service.JsonDeserializer.TrySerialize(snippet, out json);
            // A null ShortText becomes an empty string, so the key is serialized from "" and not
            // from null.
            CYVIVEX.Service.JsonDeserializer.TrySerialize(this.ShortText ?? "", out string key);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("{");
            sb.AppendLine(key + ":");
            sb.AppendLine(json);
            sb.AppendLine("}");

            return sb.ToString();
        }

        /// <summary>
        /// Holds the fields of one snippet entry; the member names are the keys used in the output.
        /// </summary>
        [DataContract]
        public class JsonSnippet
        {
            /// <summary>
            /// With DataContract serialization, the Order values fix the output order as prefix,
            /// body, description.
            /// </summary>
            [DataMember(Order = 0)]
            public string[] prefix { get; set; }

            [DataMember(Order = 1)]
            public string[] body { get; set; }
            
            [DataMember(Order = 2)]
            public string description { get; set; }
        }
    }
}
