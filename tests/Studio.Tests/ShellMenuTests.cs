/*
 * Composes the shell, the toolbox and the menu and toolbar definitions exported by SampleMenus
 * through MEF. It then checks that the main menu item and toolbar button for
 * SampleCommandDefinition run on the document that was made active last, not the one opened last.
 * The router has no global handlers, so the command only does something when the active document
 * handles it. The toolbox is expected to refresh its items for the document that became active.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using Xunit;
using MainMenuDefinitions = CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions;

namespace Studio.Tests
{
    /// <summary>
    /// MEF picks up these exported static fields through the type catalog: a main-menu entry with
    /// order 3, holding a group with the run item, and a toolbar holding a group with the run
    /// button. Each item refers to its parent definition, so the fields depend on the ones declared
    /// above them.
    /// </summary>
    public static class SampleMenus
    {
        [Export] public static MenuDefinition SampleMenu = new MenuDefinition(MainMenuDefinitions.MainMenuBar, 3, "_Sample");
        [Export] public static MenuItemGroupDefinition SampleGroup = new MenuItemGroupDefinition(SampleMenu, 0);
        [Export] public static MenuItemDefinition RunMenuItem = new CommandMenuItemDefinition<SampleCommandDefinition>(SampleGroup, 0);
        [Export] public static ToolBarItemGroupDefinition SampleToolBarGroup = new ToolBarItemGroupDefinition(new ToolBarDefinition(1, "Sample"), 0);
        [Export] public static ToolBarItemDefinition RunToolBarItem = new CommandToolBarItemDefinition<SampleCommandDefinition>(SampleToolBarGroup, 0);
    }

    public class ShellMenuTests
    {
        [Fact]
        public void Menu_and_toolbar_run_on_the_document_last_activated_and_the_toolbox_follows_it()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(ShellViewModel), typeof(ToolboxViewModel), typeof(SampleMenus)));
            var service = new CommandService(new CommandDefinitionBase[] { new SampleCommandDefinition() });
            var router = new CommandRouter(new ICommandHandler[0]);
            // The command service and router are given directly; the shell, toolbox and menu parts
            // come from the container by contract name.
            IoC.GetInstance = (type, key) => type == typeof(ICommandService) ? service : type == typeof(CommandRouter) ? router
                : container.GetExportedValue<object>(AttributedModelServices.GetContractName(type));
            var shell = (ShellViewModel)IoC.Get<IShell>();
            shell.ActivateAsync().Wait();
            var toolbox = (ToolboxViewModel)IoC.Get<IToolbox>();
            // No document is active yet, so the toolbox starts empty.
            Assert.Empty(toolbox.Items);

            var first = new SampleDocument();
            var second = new SampleDocument();
            shell.OpenDocument(first);
            shell.OpenDocument(second);
            // The document tabs write the conductor's active item.
            shell.ActiveItem = first;

            // The sample menu holds exactly one item, which is the run command.
            MenuItemViewModel item = shell.MainMenu.Single(m => m.Text == "_Sample").Children.Single();
            Assert.Equal("Run", item.Text);
            item.Command.Execute(null);
            shell.ToolBars.Single().Items.Single().Command.Execute(null);
            // Both runs reached the first document, even though the second one was opened later.
            Assert.Equal(new[] { "run", "run" }, first.Calls);
            Assert.Empty(second.Calls);
            // The active document is a SampleDocument, so the toolbox now lists that type's items.
            Assert.Contains(toolbox.Items, i => i.ItemType == typeof(ZetaElement));
        }
    }
}
