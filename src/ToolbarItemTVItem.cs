namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// An item of a toolbar: a button, a separator, a control or a flyout.
    /// </summary>
    internal class ToolbarItemTVItem : CUIItemTVItem
    {
        internal ToolbarItemTVItem(ToolbarItemBase toolbarItem, CustomizationSection custSection)
            : base(custSection, toolbarItem, itemType(toolbarItem), TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        private static TreeViewItemType itemType(ToolbarItemBase toolbarItem)
        {
            if (toolbarItem is ToolbarFlyout)
            {
                return TreeViewItemType.Flyout;
            }
            if (toolbarItem is ToolbarControl)
            {
                return TreeViewItemType.ToolBarControlItem;
            }
            return ((ToolbarButton)toolbarItem).IsSeparator ? TreeViewItemType.ToolBarItemSeparator : TreeViewItemType.ToolBarItem;
        }

        /// <summary>
        /// A separator shows "--" and a control the text of IDS_ and its control type, as on
        /// panels; a button or a flyout shows its name.
        /// </summary>
        internal override void UpdateLabel()
        {
            ToolbarControl toolbarControl = Tag as ToolbarControl;
            if (toolbarControl != null)
            {
                Header = LocalResources.GetString("IDS_" + toolbarControl.ControlType);
            }
            else
            {
                Header = ItemType == TreeViewItemType.ToolBarItemSeparator ? "--" : Util.ReplaceNewLineWithSpace(((ToolbarItemBase)Tag).Name);
            }
        }
    }
}
