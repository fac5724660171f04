/*
 * Shows one entry of a pop menu as a tree node. Its Tag is the PopMenuItem and its header is the
 * display name on a single line. The parent node's Tag is either a PopMenu or a PopMenuRef, which
 * is resolved to its PopMenu through the customization section. Command list drops and removal
 * work on that menu. Cloning and reordering are handed to the parent, so this entry only marks a
 * position inside its menu. MenuItemSeparatorTVItem inherits all of this and is built with the
 * label "--".
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// MenuItem
    /// </summary>
    class MenuItemTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Menu entries, separators, menus and submenus may be dropped beside this entry, never
        /// into it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
            new DropPermissionInfo(  typeof(MenuItemTVItem ),                   AllowedDropLocation.Brother  ),
            new DropPermissionInfo(  typeof(MenuItemSeparatorTVItem ),          AllowedDropLocation.Brother  ),
            new DropPermissionInfo(  typeof(MenuTVItem ),                       AllowedDropLocation.Brother  ),
            new DropPermissionInfo(  typeof(SubMenuTVItem),                     AllowedDropLocation.Brother  )
            };

        internal PopMenuItem PopMenuItem
        {
            get
            {
                return Tag as PopMenuItem;
            }
        }

        /// <summary>
        /// Lets subclasses choose their own item type, icon and label.
        /// </summary>
        protected MenuItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
          : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The base gets no label; UpdateLabel then sets the header from the entry's display name.
        /// </summary>
        public MenuItemTVItem(PopMenuItem menuItem, CustomizationSection custSection)
          : base(custSection, menuItem, TreeViewItemType.MenuItem, TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            // Line breaks in the display name become spaces. With no PopMenuItem, null is passed
            // on.
            this.Header =  Util.ReplaceNewLineWithSpace(PopMenuItem?.DisplayName);
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            // A parent that is a submenu reference is resolved by its MenuReference, so the drop
            // edits the referenced menu.
            PopMenu popMenu = Parent?.Tag as PopMenu;
            PopMenuRef popMenuRef = Parent?.Tag as PopMenuRef;
            if (popMenuRef != null)
            {
                popMenu = CUIFile?.getPopMenu(popMenuRef.MenuReference);
            }
            // The command is added to the parent node, placed according to this entry and the
            // pointer position as traced in MenuTVItem.commandListDrop.
            return MenuTVItem.commandListDrop(CUIFile, popMenu, Parent, commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        private void appendSubMenu(object sender, EventArgs e)
        {
            // The new submenu goes into the parent menu, positioned by this entry.
            addSubMenu(Parent, this);
        }

        private void insertMenuItemSeparator(object sender, EventArgs e)
        {
            addMenuItemSeparator(Parent, this);
        }

        internal override void commandPaste(object sender, System.EventArgs e)
        {
            doPaste(sender, e, true);
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", insertMenuItemSeparator);
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0021", appendSubMenu);
            addContextMenuRenameRemove(cm, null, commandRemove, true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }


        /// <summary>
        /// Resolves the owning menu the same way as a command list drop, and removes the Tag from
        /// its PopMenuItems when it is listed there.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            PopMenu popMenu = Parent?.Tag as PopMenu;
            PopMenuRef popMenuRef = Parent?.Tag as PopMenuRef;
            if (popMenuRef != null)
            {
                popMenu = CUIFile.getPopMenu(popMenuRef.MenuReference);
            }
            if (popMenu != null
                && Tag != null
                && popMenu.PopMenuItems.Contains(Tag as PopMenuItemBase))
            {
                popMenu.PopMenuItems.Remove(Tag as PopMenuItemBase);
                return true;
            }
            return true;
        }

    }

    /// <summary>
    /// A separator entry in a pop menu. It shares every behaviour of a menu entry and differs only
    /// in its item type and label.
    /// </summary>
    class MenuItemSeparatorTVItem : MenuItemTVItem
    {
        protected MenuItemSeparatorTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
          : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The label "--" is passed as plain text, not as a resource id.
        /// </summary>
        public MenuItemSeparatorTVItem(PopMenuItem menuItem, CustomizationSection custSection)
          : base(custSection, menuItem, TreeViewItemType.MenuItemSeparator, TreeViewItemIconType.Command, "--", false)
        {
        }

    }
}
