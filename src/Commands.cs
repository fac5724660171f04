namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The plug-in's commands, run by the host: CUI opens the customize dialog, WSSETTINGS the
    /// workspace settings dialog.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// True while the CUI command runs; alerts are only shown then. MainWindow.OnClosing clears it.
        /// </summary>
        internal static bool IsInCUICommand { get; set; }

        public static void CUI(CUIMode mode = CUIMode.MainCUI)
        {
            IsInCUICommand = true;
            MainWindow.CUICommand(mode);
        }

        public static void WSSettings()
        {
            WSSettingsWindow.WSSettingsCommand();
        }
    }
}
