/*
 * Tree view node for a flyout inside a tool panel. The flyout refers to another tool panel by
 * alias, and its children show that panel's buttons and separators. Drops, clones, reordering and
 * renames work on the referenced panel, while removal takes the flyout itself out of its parent
 * panel. From the command list, only menu macros may be dropped onto it.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class PanelFlyoutTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Looked up again on every read as the panel whose alias matches the flyout's
        /// ToolbarReference; callers test the result for null.
        /// </summary>
        internal ToolPanel ToolPanel
        {
            get
            {
                ToolbarFlyout toolBarFlyout = this.Tag as ToolbarFlyout;
                return CUIFile.MenuGroup.ToolPanels.FindToolPanelWithAlias(toolBarFlyout.ToolbarReference);
            }
        }

        /// <summary>
        /// The label here is the raw FlyoutName; UpdateLabel later replaces its newlines with
        /// spaces.
        /// </summary>
        public PanelFlyoutTVItem(ToolbarFlyout toolbarFlyout, CustomizationSection custSection)
                : base(custSection, toolbarFlyout, TreeViewItemType.PanelFlyout, TreeViewItemIconType.TabletMenus, toolbarFlyout.FlyoutName, false)
        {
        }

        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(((ToolbarFlyout)Tag).FlyoutName);
        }

        internal override void initChildItems()
        {
            // A flyout whose tool panel is not found shows no children.
            if (this.ToolPanel == null)
                return;
            foreach (ToolbarItemBase item in this.ToolPanel.ToolbarItems)
            {
                // Only ToolbarButton entries become children; other toolbar items in the panel are
                // not shown.
                ToolbarButton toolbarButton = item as ToolbarButton;
                if (toolbarButton != null)
                {
                    PanelItemTVItem panelItem = toolbarButton.IsSeparator == false ? new PanelItemTVItem(toolbarButton, CUIFile)
                                                                        : new PanelItemSeparatorTVItem(toolbarButton, CUIFile);
                    Items.Add(panelItem);
                }
            }
        }

        internal override void OnCommandListDragOver(CommandList commandList, ref System.Windows.DragDropEffects effect)
        {
            // A null or empty list leaves the effect unchanged, and a single non-macro entry
            // forbids the whole drop.
            if (commandList == null || commandList.Count <= 0)
                return;
            foreach (CommandListItem item in commandList)
            {
                if (item != null && item.IsMenuMacro == false)
                {
                    effect = System.Windows.DragDropEffects.None;
                    break;
                }
            }
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A drop on the top edge of this flyout, when it is first in its parent, goes to the
            // parent as a bottom-edge drop instead of into the flyout.
            if (mouseOverTVItem == this && Index == 0 && overMode == MultiSelectTreeView.TVItemOverMode.Top)
            {
                return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, MultiSelectTreeView.TVItemOverMode.Bottom, macroCloneAction);
            }
            else if (this.ToolPanel == null)
            {
                return null;
            }
            else
            {
                return commandListDrop(CUIFile, this.ToolPanel, this, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
            }
        }

        internal static CUITVItem commandListDrop(CustomizationSection custSection, ToolPanel toolPanel, CUITVItem parentItem, CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // With no hovered node, the target falls back to the first child's tag.
            object targetItem = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            if (targetItem == null && mouseOverTVItem == null)
                targetItem = CUITVItem.getFirstItemTag(parentItem);
            MultiSelectTreeView treeView = parentItem.TreeView;

            if (commandListItem.Source == CommandList.ToolBarControl)
                return null;

            MenuMacro mm = CUITVItem.cloneMenuMacro(custSection, commandListItem.MenuMacro, macroCloneAction);
            if (mm == null)
                return null;

            // IndexOf gives -1 when the target is absent from the panel, and that value is passed
            // on unchanged.
            int index = toolPanel.ToolbarItems.IndexOf(targetItem as ToolbarItemBase);

            ToolbarButton newItem = new ToolbarButton(mm.ElementID, null, toolPanel, index);
            // Children are rebuilt and the new node is found by its ToolbarButton tag, since no
            // tree node was created for it directly.
            parentItem.reInitChildItems();
            return treeView.FindTreeViewItemByTag(newItem, parentItem.Items);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // A separator node is also a PanelItemTVItem, so sourcePanelItem is set for both
            // kinds; only sources tagged with a ToolbarButton are cloned.
            PanelItemTVItem sourcePanelItem = sourceItem as PanelItemTVItem;
            PanelItemSeparatorTVItem sourcePanelSeparator = sourceItem as PanelItemSeparatorTVItem;
            ToolbarItemBase targetItem = CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top) as ToolbarItemBase;
            CustomizationElement returnItem = null;

            if ((sourcePanelItem != null || sourcePanelSeparator != null) && this.ToolPanel != null)
            {
                ToolbarButton sourceToolbarButton = sourcePanelItem.Tag as ToolbarButton;
                if (sourceToolbarButton != null)
                {
                    returnItem = this.ToolPanel.ToolbarItems.Clone(sourceToolbarButton, targetItem);
                }
            }
            return returnItem;
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // When the hovered node is not one of this flyout's children, the parent container
            // does the reordering.
            if (this.Items.Contains(mouseOverTVItem) == false)
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            return reOrderingItems(this.ToolPanel.ToolbarItems, draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(System.Windows.Controls.ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0010", new System.Windows.RoutedEventHandler(commandNewPanel));
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected override void setNewName(string name)
        {
            ToolbarFlyout toolbarFlyout = this.Tag as ToolbarFlyout;
            toolbarFlyout.FlyoutName = name;
            // The referenced panel is renamed too, so the flyout and its panel carry the same
            // name.
            if (this.ToolPanel != null)
            {
                this.ToolPanel.Name = name;

            }
        }

        protected override bool OnRemoveElement()
        {
            // The flyout belongs to the parent node's ToolPanel, not to the panel it references.
            ToolPanel toolPanel = Parent.Tag as ToolPanel;
            ToolbarFlyout toolbarFlyout = this.Tag as ToolbarFlyout;
            if (toolPanel.ToolbarItems.Contains(toolbarFlyout))
            {
                toolPanel.ToolbarItems.Remove(toolbarFlyout);
                return true;
            }
            return false;
        }
    }
}
