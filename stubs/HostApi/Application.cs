// Stand-in for the host: its application services (system variables, windows owned by the host's
// main window, alerts, help, the configured main customization file, the ribbon engine),
// replacing the host's application classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using EvnoTec.ZaldeLix.ApplicationServices.Core;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.DatabaseServices;

namespace EvnoTec.ZaldeLix.ApplicationServices
{
    public static class Application
    {
        /// <summary>
        /// Shows the topic of the help file (the host's own help when helpFile is null).
        /// </summary>
        public static void InvokeHelp(string helpFile, string topic)
        {
            string product = HostApplicationServices.Current.Product;
            Core.Application.ShowAlertDialog((helpFile ?? product + " help") + ": " + topic);
        }
    }
}

namespace EvnoTec.ZaldeLix.ApplicationServices.Core
{
    public static class Application
    {
        private static readonly Dictionary<string, object> mSystemVariables = new Dictionary<string, object>
        {
            { "WSCURRENT", "" },
            { "WSAUTOSAVE", 0 },
            { "_ZW_SHOWQPDELETEDLG", 1 }
        };

        /// <summary>
        /// Size and position of windows shown with persistSizeAndPosition, by window type.
        /// </summary>
        private static readonly Dictionary<string, double[]> mWindowBounds = new Dictionary<string, double[]>();

        /// <summary>
        /// The host's main window; null before the host program shows it.
        /// </summary>
        public static MainFrame MainWindow
        {
            get { return MainFrame.Current; }
        }

        public static object GetSystemVariable(string name)
        {
            object value;
            return mSystemVariables.TryGetValue(name, out value) ? value : null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            mSystemVariables[name] = value;
        }

        public static void ShowModelessWindow(IntPtr owner, Window window)
        {
            new WindowInteropHelper(window).Owner = owner;
            window.Show();
        }

        /// <summary>
        /// Shows the window modal; with persistSizeAndPosition it opens where the last window of its
        /// type was closed.
        /// </summary>
        public static bool? ShowModalWindow(IntPtr owner, Window window, bool persistSizeAndPosition)
        {
            new WindowInteropHelper(window).Owner = owner;
            string key = window.GetType().FullName;
            double[] bounds;
            if (persistSizeAndPosition && mWindowBounds.TryGetValue(key, out bounds))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = bounds[0];
                window.Top = bounds[1];
                window.Width = bounds[2];
                window.Height = bounds[3];
            }
            if (persistSizeAndPosition)
            {
                window.Closed += (sender, e) => mWindowBounds[key] = new[] { window.Left, window.Top, window.Width, window.Height };
            }
            return window.ShowDialog();
        }

        public static void ShowAlertDialog(string message)
        {
            string caption = HostApplicationServices.Current.Product;
            if (MainFrame.Current != null)
            {
                MessageBox.Show(MainFrame.Current, message, caption);
            }
            else
            {
                MessageBox.Show(message, caption);
            }
        }
    }
}

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>
        /// The product name of the host program.
        /// </summary>
        public string Product
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? entry?.GetName().Name;
            }
        }
    }
}

namespace EvnoTec.ZaldeLix.Windows.Data
{
    public static class DataBindings
    {
        private static string mMainCuixPath;

        /// <summary>
        /// The main customization file the host program was given.
        /// </summary>
        public static string getMainCuixPath()
        {
            return mMainCuixPath;
        }

        public static void setMainCuixPath(string path)
        {
            mMainCuixPath = path;
        }

        /// <summary>
        /// The user's data folder for the host and the current UI language.
        /// </summary>
        public static string getUserDataCacheLangPath()
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(local, HostApplicationServices.Current.Product ?? "", CultureInfo.CurrentUICulture.Name);
        }
    }

    /// <summary>
    /// Keeps the host's main window in step with the customization: the current workspace, the
    /// menus shown, focus and help.
    /// </summary>
    public class RibbonUpdataEngine
    {
        private static readonly RibbonUpdataEngine mInstance = new RibbonUpdataEngine();
        private CustomizationSection mLoaded;

        public static RibbonUpdataEngine Instance()
        {
            return mInstance;
        }

        /// <summary>
        /// False while a dialog runs that handles F1 itself.
        /// </summary>
        internal bool MainFrameHelpEnabled { get; private set; } = true;

        /// <summary>
        /// The main customization file as the host loaded it, or null when none is configured.
        /// </summary>
        internal CustomizationSection LoadedCustomization
        {
            get
            {
                string path = DataBindings.getMainCuixPath();
                if (mLoaded == null && !string.IsNullOrEmpty(path))
                {
                    mLoaded = new CustomizationSection(path);
                }
                return mLoaded;
            }
        }

        /// <summary>
        /// The loaded main file and its partial files.
        /// </summary>
        internal IEnumerable<CustomizationSection> loadedSections()
        {
            return LoadedCustomization?.loadedFiles() ?? Enumerable.Empty<CustomizationSection>();
        }

        public void SetWSCurrent(string name)
        {
            ApplicationServices.Core.Application.SetSystemVariable("WSCURRENT", name);
        }

        /// <summary>
        /// Switches the current workspace.
        /// </summary>
        public void WscurrentCmd(string name)
        {
            SetWSCurrent(name);
            MainFrame.Current?.Refresh();
        }

        public void SetFocusToMainframe()
        {
            MainFrame.Current?.Activate();
        }

        /// <summary>
        /// The customize dialog has closed; update 1 reloads the customization files.
        /// </summary>
        public void OnQuitCUI(int update)
        {
            if (update == 1)
            {
                mLoaded = null;
                MainFrame.Current?.Refresh();
            }
        }

        public void EnableMainFrameHelp(bool enable)
        {
            MainFrameHelpEnabled = enable;
        }
    }
}
