/*
 * Runs a workflow as the designer saves it through WorkflowUtility.ModifyWorkflowXAML. It then
 * checks that the result still parses and keeps the same markup-compatibility Ignorable value.
 */
using System.Xml;
using CYVIVEX.Utility;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class WorkflowUtilityTests
    {
        // A workflow as the activity designer saves it: its Ignorable list names sap and sap2010.
        const string DesignerXaml = "<Activity mc:Ignorable=\"sap sap2010\" x:Class=\"Flow\" xmlns=\"http://schemas.microsoft.com/netfx/2009/xaml/activities\""
            + " xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" xmlns:sap=\"http://schemas.microsoft.com/netfx/2009/xaml/activities/presentation\""
            + " xmlns:sap2010=\"http://schemas.microsoft.com/netfx/2010/xaml/activities/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"><Sequence /></Activity>";

        [Fact]
        public void ADesignerWorkflowKeepsItsOneIgnorableList()
        {
            var doc = new XmlDocument();
            // Loading the result into an XmlDocument throws on malformed output, such as an
            // element carrying the same attribute twice, so the parse itself is part of the check.
            doc.LoadXml(WorkflowUtility.ModifyWorkflowXAML(DesignerXaml, null));

            Assert.Equal("sap sap2010", doc.DocumentElement.GetAttribute("Ignorable", "http://schemas.openxmlformats.org/markup-compatibility/2006"));
        }
    }
}
