using System.Linq;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using Xunit;

namespace Studio.Tests
{
    public class SwitchElement
    {
        public bool? Released { get; set; }
    }

    /// <summary>
    /// The shell's tool panel and the inspector's plain editors.
    /// </summary>
    public class ToolPanelAndEditorTests
    {
        [Fact]
        public void Tool_panel_keeps_the_tool_last_shown_while_a_document_becomes_active()
        {
            var shell = new ShellViewModel();
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : null;
            ((IActivate)shell).ActivateAsync().Wait();
            var tool = new SampleTool();

            shell.ShowTool(tool);
            shell.OpenDocument(new SampleDocument());

            Assert.IsType<SampleDocument>(shell.ActiveLayoutItem);
            Assert.Same(tool, shell.ActiveTool);
        }

        [Fact]
        public void Boolean_that_may_be_unset_gets_the_check_box_editor()
        {
            IoC.GetInstance = (type, key) => null;
            var element = new SwitchElement();

            var editor = Assert.IsType<CheckBoxEditorViewModel>(
                new InspectableObjectBuilder().WithObjectProperties(element, p => true).ToInspectableObject().Inspectors.Single());

            Assert.Null(editor.Value);
            editor.Value = true;
            Assert.Equal(true, element.Released);
        }
    }
}
