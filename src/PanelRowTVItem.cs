using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A row of a dashboard panel: its tool panel and the panel items in it.
    /// </summary>
    internal class PanelRowTVItem : CUIContainerTVItem
    {
        internal PanelRowTVItem(ToolPanel toolPanel, CustomizationSection custSection)
            : base(custSection, toolPanel, TreeViewItemType.PanelRow, TreeViewItemIconType.RibbonRow, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(((ToolPanel)Tag).Name);
        }

        /// <summary>
        /// One node per item of the tool panel; a flyout shows the buttons of its own tool panel.
        /// </summary>
        internal override void initChildItems()
        {
            foreach (ToolbarItemBase toolbarItem in ((ToolPanel)Tag).ToolbarItems)
            {
                ToolbarButton toolbarButton = toolbarItem as ToolbarButton;
                CUITVItem item;
                if (toolbarButton != null)
                {
                    item = toolbarButton.IsSeparator ? new PanelItemSeparatorTVItem(toolbarButton, CUIFile) : new PanelItemTVItem(toolbarButton, CUIFile);
                }
                else if (toolbarItem is ToolbarControl)
                {
                    item = new PanelControlTVItem((ToolbarControl)toolbarItem, CUIFile);
                }
                else
                {
                    item = new PanelFlyoutTVItem((ToolbarFlyout)toolbarItem, CUIFile);
                }
                Items.Add(item);
                item.initChildItems();
            }
        }

        /// <summary>
        /// Handler of the "new row" entry: inserts a new row next to this one.
        /// </summary>
        internal void insertNewRow(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }
    }
}
