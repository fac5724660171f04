// Stand-in for the host: its main window, which owns the plug-in's dialogs and shows what the
// loaded customization gives the application (current workspace, its menus and toolbars).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Windows.Data;

namespace EvnoTec.ZaldeLix.ApplicationServices.Core
{
    public class MainFrame : Window
    {
        private readonly TextBlock mStatus = new TextBlock { Margin = new Thickness(12) };

        public MainFrame()
        {
            Current = this;
            Title = HostApplicationServices.Current.Product;
            Width = 640;
            Height = 400;
            Content = mStatus;
            Closed += (sender, e) => Current = null;
            Refresh();
        }

        /// <summary>
        /// The open main window, or null.
        /// </summary>
        public static MainFrame Current { get; private set; }

        public IntPtr Handle
        {
            get { return new WindowInteropHelper(this).EnsureHandle(); }
        }

        /// <summary>
        /// Shows the main customization file, the current workspace and the menus and toolbars it
        /// displays (all top-level menus and toolbars when the workspace is not found).
        /// </summary>
        public void Refresh()
        {
            RibbonUpdataEngine engine = RibbonUpdataEngine.Instance();
            string current = Application.GetSystemVariable("WSCURRENT") as string;
            WorkspaceCollection workspaces = engine.LoadedCustomization?.Workspaces;
            int index = workspaces?.IndexOfWorkspaceName(current) ?? -1;
            Workspace workspace = index < 0 ? null : workspaces[index];
            List<string> menus = new List<string>();
            List<string> toolbars = new List<string>();
            foreach (CustomizationSection section in engine.loadedSections())
            {
                if (workspace == null)
                {
                    menus.AddRange(section.MenuGroup.PopMenus.Where(m => m.TopLevelMenu).Select(m => m.Name));
                    toolbars.AddRange(section.MenuGroup.Toolbars.Select(t => t.Name));
                    continue;
                }
                menus.AddRange(workspace.WorkspacePopMenus.Where(w => w.Display == 1 && w.MenuGroup == section.MenuGroupName)
                    .Select(w => section.getPopMenu(w.PopMenuID)?.Name).Where(n => n != null));
                toolbars.AddRange(workspace.WorkspaceToolbars.Where(w => w.Display == 1 && w.MenuGroup == section.MenuGroupName)
                    .Select(w => section.MenuGroup.Toolbars.FindToolbarWithUID(w.ToolbarId)?.Name).Where(n => n != null));
            }
            mStatus.Text = "Main customization file: " + DataBindings.getMainCuixPath() + "\n"
                + "Current workspace: " + current + "\n"
                + "Menus: " + string.Join(", ", menus) + "\n"
                + "Toolbars: " + string.Join(", ", toolbars);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F1 && RibbonUpdataEngine.Instance().MainFrameHelpEnabled)
            {
                ApplicationServices.Application.InvokeHelp(null, Title);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
