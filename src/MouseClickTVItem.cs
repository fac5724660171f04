/*
 * Tree view node for one mouse-button group, whose children are MouseButtonTVItem nodes numbered
 * from 2. Its static helpers place a macro into a button group, either from the command list or
 * cloned from another button. They take the group node as a CUITVItem and build a
 * TabletButtonTVItem unless that node is a MouseClickTVItem. After reordering or adding a button,
 * the children are rebuilt from the group.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class MouseClickTVItem : CUIContainerTVItem
    {
        public ButtonGroup ButtonGroup
        {
            get
            {
                return this.Tag as ButtonGroup;
            }
        }

        public MouseClickTVItem(ButtonGroup btnGrp, string label, CustomizationSection custSection)
                : base(custSection, btnGrp, TreeViewItemType.MouseClick, TreeViewItemIconType.MouseButtonClick, label, false)
        {
            LazyLoad = true;
        }

        internal override void initChildItems()
        {
            // Until LazyLoad is cleared, only a placeholder child exists.
            if (LazyLoad == true)
            {
                createPlaceholderItem();
                return;
            }

            ButtonGroup grp = ButtonGroup;
            if (grp == null || grp.ButtonItems == null)
                return;

            // Buttons are numbered from 2, so a group of three shows 2, 3 and 4.
            int index = 2;
            foreach (ButtonItem btnItem in grp.ButtonItems)
            {
                MouseButtonTVItem item = new MouseButtonTVItem(index++, btnItem, CUIFile);
                Items.Add(item);
            }
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A drop on the group itself, at any height, is one on its middle.
            return buttonCommandListDrop(CUIFile, ButtonGroup, this, commandListItem, mouseOverTVItem, mouseOverTVItem == this ? MultiSelectTreeView.TVItemOverMode.Middle : overMode, macroCloneAction);
        }

        internal static CUITVItem buttonCommandListDrop(CustomizationSection custSection, ButtonGroup buttonGroup, CUITVItem treeViewItem, CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // Toolbar controls from the command list can't be assigned to a button.
            if (commandListItem.Source == CommandList.ToolBarControl)
                return null;

            // The macro is cloned as macroCloneAction asks, and a null result cancels the drop.
            MenuMacro mm = CUITVItem.cloneMenuMacro(custSection, commandListItem.MenuMacro, macroCloneAction);
            if (mm == null)
                return null;

            return updateOrAssignMacro(custSection, buttonGroup, treeViewItem, mm, mouseOverTVItem, overMode);
        }

        private static CUITVItem updateOrAssignMacro(CustomizationSection custSection, ButtonGroup buttonGroup, CUITVItem buttonGroupTVItem, MenuMacro menuMacro, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode)
        {
            // There are three outcomes, tried in order. A drop on the middle of an existing button
            // reassigns that button's macro. Otherwise the first blank button in the group is
            // reused. Otherwise a new button is made.
            if (overMode == MultiSelectTreeView.TVItemOverMode.Middle && mouseOverTVItem != null
                && (mouseOverTVItem is MouseButtonTVItem || mouseOverTVItem is TabletButtonTVItem))
            {
                ButtonItem btnItem = mouseOverTVItem.Tag as ButtonItem;
                if (btnItem != null)
                {
                    btnItem.MacroID = menuMacro.ElementID;
                    mouseOverTVItem.UpdateLabel();
                    return mouseOverTVItem;
                }
                return null;
            }

            ButtonItem emptyBtnItem = null;
            // The group node is expanded on both remaining paths, whether a blank button is reused
            // or a new one is made.
            buttonGroupTVItem.IsExpanded = true;
            if (buttonGroup != null && buttonGroup.ButtonItems != null)
            {
                foreach (ButtonItem b in buttonGroup.ButtonItems)
                {
                    if (b.BlankLine)
                    {
                        emptyBtnItem = b;
                        break;
                    }
                }
            }
            if (emptyBtnItem != null)
            {
                emptyBtnItem.MacroID = menuMacro.ElementID;
                // The reused button's node is looked up among the group node's children by its
                // ButtonItem tag.
                CUITVItem buttonTVItem = buttonGroupTVItem.TreeView.FindTreeViewItemByTag(emptyBtnItem, buttonGroupTVItem.Items);
                buttonTVItem.UpdateLabel();
                return buttonTVItem;
            }

            // For a middle drop, the number follows the numbering from 2: with 3 buttons numbered
            // 2 to 4, the new one gets 5.
            int newIndex = buttonGroup.ButtonItems.Count + 2;

            if (overMode != MultiSelectTreeView.TVItemOverMode.Middle)
            {
                // For an edge drop, the index is the hovered node's position among its siblings,
                // plus one for the bottom edge, and never below 0. The bottom edge of the second
                // child gives 2. A node missing from its siblings gives -1, which becomes 0 at the
                // top edge.
                newIndex = mouseOverTVItem.Parent?.Items?.IndexOf(mouseOverTVItem) ?? 0;
                if (overMode == MultiSelectTreeView.TVItemOverMode.Bottom)
                    ++newIndex;
                newIndex = newIndex < 0 ? 0 : newIndex;
            }

            ButtonItem newBtnItem = new ButtonItem(buttonGroup, menuMacro, newIndex);
            CUITVItem tvItem = null;
            if (buttonGroupTVItem is MouseClickTVItem)
            {
                tvItem = new MouseButtonTVItem(newIndex, newBtnItem, custSection);
            }
            else
            {
                tvItem = new TabletButtonTVItem(newIndex, newBtnItem, custSection);
            }
            // Edge drops insert the node at the computed position; middle drops append it.
            if (overMode != MultiSelectTreeView.TVItemOverMode.Middle)
            {
                buttonGroupTVItem.Items.Insert(newIndex, tvItem);
            }
            else
            {
                buttonGroupTVItem.Items.Add(tvItem);
            }
            return tvItem;
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return buttonClone(CUIFile, ButtonGroup, this, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal static CUITVItem buttonClone(CustomizationSection custSection, ButtonGroup buttonGroup, CUITVItem item, CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // The source button's macro is cloned as mAction asks. A null result cancels;
            // otherwise placement follows the same three outcomes as a command-list drop.
            ButtonItem sourceBtnItem = sourceItem.Tag as ButtonItem;
            MenuMacro mm = CUITVItem.cloneMenuMacro(custSection, sourceBtnItem.MenuMacroReference, mAction);
            if (mm == null)
                return null;

            return updateOrAssignMacro(custSection, buttonGroup, item, mm, mouseOverTVItem, overMode);
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // The ButtonItems order changes first, and rebuilding the children then renumbers
            // every button node in the new order.
            reOrderingItems(ButtonGroup.ButtonItems, draggedElements, mouseOverTVItem, insertAfter);
            reInitChildItems();
            return Items;
        }

        protected override void addContextMenuItems(System.Windows.Controls.ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0025", new System.Windows.RoutedEventHandler(commandMouseButton));
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandMouseButton(object sender, System.EventArgs e)
        {
            createNewMouseButton();
        }

        internal void createNewMouseButton()
        {
            ButtonGroup grp = Tag as ButtonGroup;
            // The new ButtonItem isn't kept here. After the rebuild, the last child node is
            // treated as the new button, and afterNew is called on it if any child exists.
            new ButtonItem(grp);
            reInitChildItems();
            LastItem?.afterNew(false, false);
        }

        /// <summary>
        /// Mouse buttons are accepted as children of the group.
        /// </summary>
        static public DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[] { new DropPermissionInfo(typeof(MouseButtonTVItem), AllowedDropLocation.Child) };
    }
}
