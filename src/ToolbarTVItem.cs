/*
 * Shows a toolbar in the customize tree with its name as the label; initChildItems adds one child
 * node per toolbar item, in the toolbar's order.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar under the Toolbars node, with one ToolbarItemTVItem per item.
    /// </summary>
    internal class ToolbarTVItem : CUIContainerTVItem
    {
        internal ToolbarTVItem(Toolbar toolbar, CustomizationSection custSection)
            : base(custSection, toolbar, TreeViewItemType.ToolBar, TreeViewItemIconType.ToolBarOrFlyout, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(((Toolbar)Tag).Name);
        }

        internal override void initChildItems()
        {
            foreach (ToolbarItemBase toolbarItem in ((Toolbar)Tag).ToolbarItems)
            {
                // Each child gets this node's CUIFile, so its label lookups read the same file as
                // the toolbar.
                Items.Add(new ToolbarItemTVItem(toolbarItem, CUIFile));
            }
        }
    }
}
