using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Helpers shared by the editor's windows: title bar buttons, mouse hit tests and the host's
    /// integer system variables.
    /// </summary>
    internal static class ZcCustomizeUtil
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Greys out the minimize button; the window's handle must exist (SourceInitialized).
        /// </summary>
        internal static void DisableMinimizeButton(Window window)
        {
            removeWindowStyle(window, WS_MINIMIZEBOX);
        }

        /// <summary>
        /// Removes the minimize and maximize buttons from the title bar; the window's handle must
        /// exist (SourceInitialized).
        /// </summary>
        internal static void HideMinimizeMaximizeButtons(Window window)
        {
            removeWindowStyle(window, WS_MINIMIZEBOX | WS_MAXIMIZEBOX);
        }

        private static void removeWindowStyle(Window window, int style)
        {
            if (window == null)
            {
                return;
            }
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return;
            }
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~style);
        }

        /// <summary>
        /// True when the mouse position of the event lies inside the element's bounds.
        /// </summary>
        internal static bool IsMouseInFrameworkElement(MouseEventArgs e, FrameworkElement element)
        {
            if (e == null || element == null)
            {
                return false;
            }
            Point position = e.GetPosition(element);
            return position.X >= 0 && position.Y >= 0
                && position.X <= element.ActualWidth && position.Y <= element.ActualHeight;
        }

        /// <summary>
        /// Reads an integer system variable of the host as a flag: non-zero is true; a variable
        /// without a value is false.
        /// </summary>
        internal static bool getSysVar(string name)
        {
            object value = EvnoTec.ZaldeLix.ApplicationServices.Core.Application.GetSystemVariable(name);
            return value != null && Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture) != 0;
        }

        /// <summary>
        /// Writes an integer system variable of the host.
        /// </summary>
        internal static void setSysVar(string name, int value)
        {
            EvnoTec.ZaldeLix.ApplicationServices.Core.Application.SetSystemVariable(name, value);
        }
    }
}
