/*
 * Rewrites workflow XAML text in four passes. It removes a duplicated mc:Ignorable attribute,
 * points clr-namespace assembly names ending in .CUSTOM or .CUSTOM.UI to a customizing name, makes
 * sure the "sap" prefix is listed as ignorable, and turns the x:Class value into a title-cased,
 * underscore-joined name. The passes mix regular expressions on raw text with one XmlDocument
 * round trip, and run in the order set by ModifyWorkflowXAML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;

namespace CYVIVEX.Utility
{
    public static class WorkflowUtility
    {
        /// <summary>
        /// SAP BAPI methods on business objects will cause workflow errors with CYVIVEX.
        /// To avoid this, the Enterprise Service package will be extended with 
        /// CYVIVEX specific attribtues.
        /// These attributes will be the customizing name, which will be prepended
        /// to the class name. E.g:
        /// Enterprise.Services.CUSTOM.UI will become CUSTOMNAME.Enterprise.Services.CUSTOM.UI
        /// </summary>
        /// <param name="xamlSource"></param>
        /// <param name="environment"></param>
        /// <param name="customizingName"></param>
        /// <returns></returns>
        public static string ModifyWorkflowXAML(string xamlSource, CYVIVEXEnvironment environment, string customizingName = null)
        {
            // Non-null text is parsed as XML when an environment and a customizing name are
            // available, so malformed input makes LoadXml throw.
            if (xamlSource == null)
            {
                return null;
            }
            // The innermost call runs first. The duplicate fix must come before the XML parse,
            // since two Ignorable attributes on one element fail to load, and the ignorable check
            // then runs on the re-serialized text.
            return ModifyInvalidClassNames(ProvideEnterpriseServiceCompatibility(ModifyRuntimeAssemblyNames(FixDuplicateIgnorableStatements(xamlSource), environment, customizingName)));
        }

        const string sapRegexSingle = "mc\\:Ignorable\\=\\\"sap\\\"";
        /// <summary>
        /// Matches a value in which sap is followed by whitespace and more letters, e.g.
        /// mc:Ignorable="sap sads"; sap as the last token does not match.
        /// </summary>
        const string sapRegexMulti = "mc\\:Ignorable\\=\\\"[\\sA-Za-z ]*sap\\s[\\sA-Za-z ]+\\\"";
        /// <summary>
        /// Matches sap anywhere in a value made of letters, digits and spaces, including inside a
        /// longer token such as sap2010.
        /// </summary>
        const string sapRegexGeneral = "mc\\:Ignorable\\=\\\"[\\sA-Za-z0-9 ]*sap[\\sA-Za-z0-9 ]*\\\"";

        /// <summary>
        /// Returns the four fixed runtime namespaces plus every distinct non-blank namespace found
        /// in the customizing assemblies; a null environment gives null.
        /// </summary>
        internal static string[] GetRuntimeNamespaces(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                List<string> assemblies = new List<string>(new string[]
                {
                    MetaClass.RUNTIME_NAMESPACE,
                    MetaClass.SYSTEM_RUNTIME_NAMESPACE,
                    MetaClass.UI_RUNTIME_NAMESPACE,
                    MetaClass.SYSTEM_UI_RUNTIME_NAMESPACE
                });

                if (environment.CustomizingManager != null)
                {
                    Assembly[] refAssemblies = new Assembly[]{
                    environment.CustomizingManager.CustomizingAssembly,
                    environment.CustomizingManager.CustomizingUIAssembly};

                    foreach (Assembly refAssembly in refAssemblies)
                    {
                        if (refAssembly != null)
                        {
                            // If GetTypes throws, that assembly adds no namespaces and the loop
                            // continues with the next one.
                            try 
                            {
                                foreach (Type type in refAssembly.GetTypes())
                                {
                                    if (type != null && !string.IsNullOrWhiteSpace(type.Namespace) &&
                                        !assemblies.Contains(type.Namespace))
                                    {
                                        assemblies.Add(type.Namespace);
                                    }
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
                return assemblies.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Replaces the class name given in the x:Class attribute of the workflow
        /// with a valid class name.
        /// </summary>
        /// <param name="xamlSource"></param>
        /// <returns></returns>
        private static string ModifyInvalidClassNames(string xamlSource)
        {
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

            // Regex.Match finds only the first x:Class-style attribute, and a successful Match has
            // one capture, so the loop body runs at most once.
            Match mc = Regex.Match(xamlSource, "[A-Za-z]:Class\\=\\\"[^\\\"]+\\\"", options);
            foreach (var capture in mc.Captures)
            {
                string ActivityClassString = capture.ToString();

                // The text between the first pair of quotes is the class name; x:Class="order
                // REVIEW" gives "order REVIEW", which is rewritten to "Order_Review".
                string sapString = ActivityClassString.Split('\"')[1];
                string addString = GetValidClassName(sapString);
                string AddActivityClassString = ActivityClassString.Replace(sapString, addString);
                // String.Replace changes every occurrence of the full attribute text, not only the
                // matched one.
                return xamlSource.Replace(ActivityClassString, AddActivityClassString);
            }
            return xamlSource;

        }

        /// <summary>
        /// Lower-cases the name, title-cases it with the current culture's default settings (user
        /// overrides off), then turns spaces into underscores; other characters such as '-' are not
        /// replaced. A null className throws.
        /// </summary>
        public static string GetValidClassName(string className)
        {
            return new CultureInfo(CultureInfo.CurrentCulture.LCID, false)
                .TextInfo.ToTitleCase(className.ToLower())
                .Replace(' ', '_');
        }


        private static string ModifyRuntimeAssemblyNames(string xamlSource, CYVIVEXEnvironment environment, string customizingName = null)
        {
            if (environment != null)
            {
                //Namespaces to look for
                string[] compareNamespaces = GetRuntimeNamespaces(environment);

                //Customizing name to replace the CUSTOM string
                if (customizingName == null)
                {
                    // Without a customizingName, the database name is used; without a data
                    // provider, the text is returned untouched and not re-serialized.
                    if (environment.DataFactory != null && environment.DataFactory.DataProvider != null)
                    {
                        customizingName = environment.DataFactory.DataProvider.DatabaseName;
                    }
                    else
                    {
                        return xamlSource;
                    }
                }

                // Keeps groups 1 and 3 and replaces group 2, the assembly name before .CUSTOM;
                // customizing name Shop turns "clr-namespace:N;assembly=Base.CUSTOM" into
                // "clr-namespace:N;assembly=Shop.CUSTOM".
                string replaceString = string.Format("$1{0}$3", customizingName);
                RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xamlSource);

                // Matches by qualified name, so only elements written as Activity without a prefix
                // are scanned.
                XmlNodeList ActivitiesList = doc.GetElementsByTagName("Activity");

                foreach (XmlNode ActivityNode in ActivitiesList)
                {
                    foreach (XmlAttribute att in ActivityNode.Attributes)
                    {
                        foreach (string str in compareNamespaces)
                        {
                            // Dots are escaped so that each one matches only a literal dot.
                            string preparedString = str.Replace(".", "\\.").Replace("_", "\\_");

                            // The whole attribute value must match because of the ^ and $ anchors,
                            // so a value with more text after .CUSTOM falls through to the UI
                            // pattern or stays unchanged.
                            string searchString = string.Format("^(clr\\-namespace\\:{0}\\;assembly\\=)([^\\s]+)(\\.CUSTOM)$", preparedString);

                            string searchUIString = string.Format("^(clr\\-namespace\\:{0}\\;assembly\\=)([^\\s]+)(\\.CUSTOM.UI)$", preparedString);


                            if (Regex.Match(att.Value, searchString, options).Captures.Count > 0)
                            {
                                att.Value = Regex.Replace(att.Value, searchString, replaceString, options);
                                // The first namespace that matches decides; no other namespace is
                                // tried for this attribute.
                                break;
                            }


                            if (Regex.Match(att.Value, searchUIString, options).Captures.Count > 0)
                            {
                                att.Value = Regex.Replace(att.Value, searchUIString, replaceString, options);
                                break;
                            }
                        }
                    }
                }

                // The result is re-serialized, and with PreserveWhitespace left false,
                // whitespace-only text between elements is dropped.
                return doc.OuterXml;
            }
            return xamlSource;
        }

        private static string FixDuplicateIgnorableStatements(string xamlSource)
        {
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            Match mcSingle = Regex.Match(xamlSource, sapRegexSingle, options);
            Match mcMulti = Regex.Match(xamlSource, sapRegexMulti, options);

            // Only when both forms occur is every multi-token Ignorable removed, leaving the
            // single mc:Ignorable="sap"; the space before the removed attribute remains.
            if (mcSingle.Captures.Count > 0 && mcMulti.Captures.Count > 0)
            {
                xamlSource = Regex.Replace(xamlSource, sapRegexMulti, "", options);
            }
            return xamlSource;
        }

        /// <summary>
        /// Provides compatibility for SAP BAPI methods in workflows.
        /// </summary>
        /// <param name="xamlSource"></param>
        /// <returns></returns>
        private static string ProvideEnterpriseServiceCompatibility(string xamlSource)
        {
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

            // An existing ignorable list that names sap is left as it is.
            Match mc = Regex.Match(xamlSource, sapRegexGeneral, options);
            if (mc.Captures.Count > 0)
            {
                //already exists
                return xamlSource;
            }

            // Looks for the markup-compatibility namespace declared under any two-character
            // prefix, then appends that prefix's Ignorable attribute; xmlns:mc="...2006" gains
            // mc:Ignorable="sap".
            Match mcSummary = Regex.Match(xamlSource, "xmlns\\:..\\=\\\"http\\:\\/\\/schemas\\.openxmlformats\\.org\\/markup\\-compatibility\\/\\d{4}\\\"", options);
            if (mcSummary.Captures.Count > 0)
            {
                xamlSource = Regex.Replace(xamlSource, "(xmlns\\:)(..)(\\=\\\"http\\:\\/\\/schemas\\.openxmlformats\\.org\\/markup\\-compatibility\\/\\d{4}\\\")", "$1$2$3 $2:Ignorable=\"sap\"", options);
                return xamlSource;
            }

            // Otherwise it declares mc and its Ignorable right after the default activities
            // namespace; without that declaration the text is unchanged.
            xamlSource = Regex.Replace(xamlSource, "(xmlns\\=\\\"http\\:\\/\\/schemas\\.microsoft\\.com\\/netfx\\/\\d{4}\\/xaml\\/activities\\\")", "$1 xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" mc:Ignorable=\"sap\"", options);

            return xamlSource;

        }
    }
}
