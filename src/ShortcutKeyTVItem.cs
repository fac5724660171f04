namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A shortcut key (accelerator).
    /// </summary>
    internal class ShortcutKeyTVItem : CUIItemTVItem
    {
        internal ShortcutKeyTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
