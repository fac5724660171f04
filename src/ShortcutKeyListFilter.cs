namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The type and status chosen in the shortcut list's combo boxes; All in either means no
    /// restriction by it.
    /// </summary>
    internal class ShortcutKeyListFilter
    {
        internal ShortcutKeyListFilter(ShortcutKeyListControl.Type type, ShortcutKeyListControl.Status status)
        {
            ShowType = type;
            ShowStatus = status;
        }

        internal ShortcutKeyListControl.Type ShowType { get; private set; }

        internal ShortcutKeyListControl.Status ShowStatus { get; private set; }

        internal bool matches(ShortcutKeyListItem item)
        {
            return (ShowType == ShortcutKeyListControl.Type.All || item.ItemType == ShowType)
                && (ShowStatus == ShortcutKeyListControl.Status.All || item.Status == ShowStatus);
        }
    }
}
