using System;
using System.Linq;
using System.Windows.Controls;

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
        /// Handler of the "new row" entry: inserts a new row, showing a new empty tool panel, next
        /// to this one.
        /// </summary>
        internal void insertNewRow(object sender, EventArgs e)
        {
            Panel panel = (Panel)Parent.Tag;
            ToolPanel toolPanel = newToolPanel(CUIFile, "ID_MENU0011");
            panel.Rows.Insert(panel.Rows.IndexOf(rowAlias(panel)) + 1, toolPanel.Aliases[0]);
            insertNewItem(Parent, this, new PanelRowTVItem(toolPanel, CUIFile)).afterNew(false, false);
        }

        /// <summary>
        /// The panel names this row by one of its tool panel's aliases.
        /// </summary>
        private string rowAlias(Panel panel)
        {
            return ((ToolPanel)Tag).Aliases.FirstOrDefault(panel.Rows.Contains);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0011", insertNewRow);
            addContextMenuRenameRemove(cm, null, commandRemove, true, true);
        }

        /// <summary>
        /// Takes the row's entry out of its panel's rows.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            Panel panel = (Panel)Parent.Tag;
            return panel.Rows.Remove(rowAlias(panel));
        }

        /// <summary>
        /// A command dropped on the row, or passed up by one of its items, goes into the row's
        /// tool panel as into a flyout's.
        /// </summary>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return PanelFlyoutTVItem.commandListDrop(CUIFile, (ToolPanel)Tag, this, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }
    }
}
