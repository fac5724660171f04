// Stand-in for the host program: it is given a main customization file (one with the host's
// default content is written when the path does not exist), shows the host's main window and runs
// one command of the editor plug-in in the WPF application loop. An entity class name after CUI
// (with '|' and a subtype GUID for a subtype) stands for an entity the user picked to customize
// quick properties for.
//   ZaldeLixHost <main customization file> [CUI|SHORTCUTS|TOOLBARS|WSSETTINGS] [picked entity]
using System;
using System.IO;
using System.Windows;
using EvnoTec.ZaldeLix.ApplicationServices.Core;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;
using EvnoTec.ZaldeLix.Windows.Data;

namespace ZaldeLixHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string command = args.Length >= 2 ? args[1].ToUpperInvariant() : "CUI";
            if (args.Length < 1 || args.Length > 3 || (args.Length == 3 && command != "CUI") || Array.IndexOf(new[] { "CUI", "SHORTCUTS", "TOOLBARS", "WSSETTINGS" }, command) < 0)
            {
                Console.Error.WriteLine("usage: ZaldeLixHost <main customization file> [CUI|SHORTCUTS|TOOLBARS|WSSETTINGS] [picked entity]");
                return 2;
            }
            if (args.Length == 3)
            {
                ObjectPropertyManagerPropertyUtility.SetQuickPropertyEntity(args[2]);
            }
            string path = Path.GetFullPath(args[0]);
            CustomizationSection main = new CustomizationSection(path);
            if (!File.Exists(path))
            {
                writeDefaultContent(main);
                main.Save();
            }
            DataBindings.setMainCuixPath(path);
            if (main.Workspaces.Count > 0)
            {
                EvnoTec.ZaldeLix.ApplicationServices.Core.Application.SetSystemVariable("WSCURRENT", main.Workspaces[0].Name);
            }

            System.Windows.Application application = new System.Windows.Application();
            application.ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainFrame frame = new MainFrame();
            application.MainWindow = frame;
            frame.Show();
            application.Dispatcher.BeginInvoke(new Action(() => runCommand(command)));
            return application.Run();
        }

        /// <summary>
        /// The host's default content of a new main file, which the editor cannot create itself:
        /// commands, a menu, toolbars, a ribbon panel and tab, a quick access toolbar, two
        /// workspaces and keyboard shortcuts (the click groups come with every new file).
        /// </summary>
        private static void writeDefaultContent(CustomizationSection main)
        {
            MenuGroup group = main.MenuGroup;
            MacroGroup macroGroup = new MacroGroup { Name = group.Name };
            group.MacroGroups.Add(macroGroup);
            MenuMacro line = addMacro(macroGroup, "Line", "^C^C_line");
            MenuMacro circle = addMacro(macroGroup, "Circle", "^C^C_circle");
            MenuMacro arc = addMacro(macroGroup, "Arc", "^C^C_arc");
            MenuMacro copy = addMacro(macroGroup, "Copy", "^C^C_copy");
            MenuMacro erase = addMacro(macroGroup, "Erase", "^C^C_erase");
            MenuMacro save = addMacro(macroGroup, "Save", "^C^C_qsave");

            PopMenu menu = main.CreatePopMenu(true);
            menu.Name = "Draw";
            new PopMenuItem(line, line.Name, null, menu, -1);
            new PopMenuItem(null, null, null, menu, -1);
            new PopMenuItem(circle, circle.Name, null, menu, -1);

            // The flyout of the Modify toolbar opens the Draw toolbar.
            Toolbar draw = new Toolbar { Name = "Draw" };
            draw.Aliases.Add("Draw");
            group.Toolbars.Add(draw);
            new ToolbarButton(line.ElementID, null, draw, -1);
            new ToolbarButton(circle.ElementID, null, draw, -1);
            Toolbar modify = new Toolbar { Name = "Modify" };
            modify.Aliases.Add("Modify");
            group.Toolbars.Add(modify);
            new ToolbarButton(copy.ElementID, null, modify, -1);
            new ToolbarButton(erase.ElementID, null, modify, -1);
            new ToolbarButton(null, null, modify, -1);
            modify.ToolbarItems.Add(new ToolbarFlyout { FlyoutName = draw.Name, ToolbarReference = draw.Aliases[0], MenuGroup = group.Name });

            RibbonPanelSource panel = new RibbonPanelSource { Name = "Draw" };
            group.RibbonRoot.RibbonPanelSources.Add(panel);
            RibbonRow row = new RibbonRow();
            panel.Items.Add(row);
            row.Items.Add(new RibbonCommandButton { MacroID = line.ElementID });
            RibbonSplitButton split = new RibbonSplitButton();
            row.Items.Add(split);
            split.Items.Add(new RibbonCommandButton { MacroID = circle.ElementID });
            split.Items.Add(new RibbonCommandButton { MacroID = arc.ElementID });
            RibbonTabSource tab = new RibbonTabSource { Name = "Home" };
            group.RibbonRoot.RibbonTabSources.Add(tab);
            tab.Items.Add(new RibbonPanelSourceReference { PanelId = panel.ElementID });
            QuickAccessToolbar quickAccess = new QuickAccessToolbar { Name = "Quick Access Toolbar 1" };
            group.RibbonRoot.QuickAccessToolbars.Add(quickAccess);
            quickAccess.Items.Add(new RibbonCommandButton { MacroID = save.ElementID });

            foreach (string name in new[] { "Drafting", "Classic" })
            {
                Workspace workspace = new Workspace { Name = name };
                workspace.WorkspacePopMenus.Add(new WorkspacePopMenu { MenuGroup = group.Name, PopMenuID = menu.ElementID, Display = 1 });
                workspace.WorkspaceToolbars.Add(new WorkspaceToolbar { MenuGroup = group.Name, ToolbarId = modify.ElementID, Display = 1 });
                workspace.WorkspaceRibbonTabs.Add(new WorkspaceRibbonTab { MenuGroup = group.Name, RibbonTabId = tab.ElementID });
                workspace.WorkspaceQuickAccessToolbars.Add(new WorkspaceQuickAccessToolbar { MenuGroup = group.Name, QuickAccessToolbarId = quickAccess.ElementID });
                main.Workspaces.Add(workspace);
            }

            group.Accelerators.Add(new MenuAccelerator { MacroID = copy.ElementID, Keys = "CTRL+C" });
            group.TemporaryOverrides.Add(new TemporaryOverride { Name = "Object Snap Override", Keys = "SHIFT+A" });
        }

        private static MenuMacro addMacro(MacroGroup macroGroup, string name, string command)
        {
            MenuMacro macro = new MenuMacro { Name = name };
            macro.macro.Command = command;
            macroGroup.MenuMacros.Add(macro);
            return macro;
        }

        private static void runCommand(string command)
        {
            switch (command)
            {
                case "SHORTCUTS":
                    Commands.CUI(CUIMode.Shortcuts);
                    break;
                case "TOOLBARS":
                    Commands.CUI(CUIMode.Toolbars);
                    break;
                case "WSSETTINGS":
                    Commands.WSSettings();
                    break;
                default:
                    Commands.CUI(CUIMode.MainCUI);
                    break;
            }
        }
    }
}
