using System.Windows;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Theme values the editor's controls read.
    /// </summary>
    internal static class StaticResources
    {
        /// <summary>
        /// Background of the current theme; the toolbar preview also uses it as the border of items
        /// that are not selected.
        /// </summary>
        internal static Brush ThemeBackgroundBrush
        {
            get { return SystemColors.ControlBrush; }
        }

        /// <summary>
        /// Border of the selected toolbar preview item.
        /// </summary>
        internal static Brush HighlightBrush
        {
            get { return SystemColors.HighlightBrush; }
        }

        /// <summary>
        /// Toolbar previews show the small images unless this is true; with large images the
        /// preview also uses a larger font.
        /// </summary>
        internal static bool ToolBarButtonUseLargeImage
        {
            get { return false; }
        }

        /// <summary>
        /// Height of a collapsed ExpanderControl, that is of its header; the splitter arithmetic of
        /// MainWindow keeps at least this much for each collapsed expander.
        /// </summary>
        internal static double ExpanderHeaderMinHeight
        {
            get { return 24.0; }
        }
    }
}
