namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// An item of a toolbar.
    /// </summary>
    internal class ToolbarItemTVItem : CUIItemTVItem
    {
        internal ToolbarItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
