// Stand-in for the host program: it is given a main customization file (an empty one is created
// when the path does not exist), shows the host's main window and runs one command of the
// editor plug-in in the WPF application loop. An entity class name after CUI (with '|' and a subtype
// GUID for a subtype) stands for an entity the user picked to customize quick properties for.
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
