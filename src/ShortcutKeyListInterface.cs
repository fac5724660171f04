using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Fills the keyboard shortcut list.
    /// </summary>
    internal static class ShortcutKeyListInterface
    {
        /// <summary>
        /// Gives the list the shortcuts of every loaded file, its type filter set by the selected
        /// node (which may be null).
        /// </summary>
        internal static void initKeyboardShorcuts(ShortcutKeyListControl shortcutKeyListControl, CUITVItem selectedTreeViewItem)
        {
            throw new NotImplementedException("The keyboard shortcuts list");
        }
    }
}
