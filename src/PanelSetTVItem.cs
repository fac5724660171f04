/*
 * Builds the dashboard-panel part of the customize tree. A PanelSetTVItem has one node per panel
 * of its set, and each PanelTVItem has one PanelRowTVItem per row alias that resolves to a tool
 * panel of the file's menu group. Each node is added to Items before its initChildItems runs, so
 * the subtree fills from the top down. New rows change the model first; only then is the tree node
 * inserted.
 */
using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The dashboard panels node of a file, with one PanelTVItem per panel.
    /// </summary>
    internal class PanelSetTVItem : CUIContainerTVItem
    {
        internal PanelSetTVItem(PanelSet panelSet, CustomizationSection custSection)
            : base(custSection, panelSet, TreeViewItemType.Panels, TreeViewItemIconType.Legacy, "IDS_DashboardPanels", true)
        {
        }

        internal override void initChildItems()
        {
            // Panels appear in the tree in the same order as in the set.
            foreach (Panel panel in ((PanelSet)Tag).Panels)
            {
                PanelTVItem item = new PanelTVItem(panel, CUIFile);
                Items.Add(item);
                item.initChildItems();
            }
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0010", commandNewPanel);
        }
    }

    /// <summary>
    /// A dashboard panel, with one PanelRowTVItem per row whose tool panel the file has.
    /// </summary>
    internal class PanelTVItem : CUIContainerTVItem
    {
        internal PanelTVItem(Panel panel, CustomizationSection custSection)
            : base(custSection, panel, TreeViewItemType.Panel, TreeViewItemIconType.RibbonPanel, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(((Panel)Tag).Name);
        }

        internal override void initChildItems()
        {
            // Rows holds aliases, not tool panels. An alias with no tool panel in the file's menu
            // group gets no node, so the tree can show fewer rows than the panel lists: with rows
            // [A, B] where only B resolves, the panel gets one child.
            foreach (string alias in ((Panel)Tag).Rows)
            {
                ToolPanel toolPanel = CUIFile.MenuGroup.ToolPanels.FindToolPanelWithAlias(alias);
                if (toolPanel != null)
                {
                    PanelRowTVItem item = new PanelRowTVItem(toolPanel, CUIFile);
                    Items.Add(item);
                    item.initChildItems();
                }
            }
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            // A panel offers a new panel as well as a new row; the set node offers only a new
            // panel.
            addEditContextMenuItem(cm, "ID_MENU0010", commandNewPanel);
            addEditContextMenuItem(cm, "ID_MENU0011", commandNewRow);
            addContextMenuRenameRemove(cm, null, commandRemove, true, true);
        }

        /// <summary>
        /// A new row, showing a new empty tool panel, at the end of the panel.
        /// </summary>
        private void commandNewRow(object sender, EventArgs e)
        {
            // Aliases[0] throws if newToolPanel returns a tool panel without aliases. The alias is
            // appended to Rows before the node is inserted, so the model already holds the row
            // when the tree shows it.
            ToolPanel toolPanel = newToolPanel(CUIFile, "ID_MENU0011");
            ((Panel)Tag).Rows.Add(toolPanel.Aliases[0]);
            insertNewItem(this, null, new PanelRowTVItem(toolPanel, CUIFile)).afterNew(false, false);
        }

        protected override bool OnRemoveElement()
        {
            // The parent node's tag is the set. The result tells whether the panel was in the set.
            // The tool panels of its rows stay in the file.
            return ((PanelSet)Parent.Tag).Panels.Remove((Panel)Tag);
        }
    }
}
