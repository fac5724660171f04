/*
 * Shows one pop menu as a tree node whose Tag is the PopMenu, and holds static helpers that menu
 * entry nodes also call. Children are loaded lazily: a non-empty menu first gets a placeholder,
 * and populateMenuItems later builds entry, separator and submenu nodes. A submenu's own children
 * are built only when its menu does not already appear among its ancestors. Command list drops,
 * cloning and reordering work on the PopMenuItems of the target menu, resolved from a PopMenuRef
 * where needed. Entering workspace customization mode parks all children in mHiddenItems and
 * checks the node when the workspace displays this menu; exiting puts the children back.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvnoTec.ZaldeLix.Customization
{
    // Level1
    // the menu group
    // Level2
    // the menu includes alias, and hierarchy
    public class MenuTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Entries and separators go into the menu, other menus beside it, and submenus either way.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
            new DropPermissionInfo(  typeof(MenuItemTVItem ),                   AllowedDropLocation.Child  ),
            new DropPermissionInfo(  typeof(MenuItemSeparatorTVItem ),          AllowedDropLocation.Child  ),
            new DropPermissionInfo(  typeof(MenuTVItem ),                       AllowedDropLocation.Brother  ),
            new DropPermissionInfo(  typeof(SubMenuTVItem),                     AllowedDropLocation.BrotherAndChild  )
            };

        public PopMenu PopMenu
        {
            get
            {
                return Tag as PopMenu;
            }
        }

        /// <summary>
        /// Children removed while in workspace customization mode, kept in their original order.
        /// </summary>
        ArrayList mHiddenItems = new ArrayList();

        protected MenuTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
          : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {
            LazyLoad = true;
        }

        /// <summary>
        /// An optional file label is appended, e.g. "Tools" with "base" shows as "Tools (base)".
        /// Unlike UpdateLabel, line breaks are not replaced here.
        /// </summary>
        public MenuTVItem(PopMenu popMenu, CustomizationSection custSection, string fileLabel = null)
          : base(custSection, popMenu, TreeViewItemType.Menu, TreeViewItemIconType.MenuOrSubMenu, null, false)
        {
            LazyLoad = true;
            if (fileLabel != null)
            {
                this.Header = popMenu.DisplayName + " (" + fileLabel + ")";
            }
            else
            {
                this.Header = popMenu.DisplayName ;
            }
        }

        internal override void UpdateLabel()
        {
            this.Header =  Util.ReplaceNewLineWithSpace(PopMenu?.DisplayName);
        }

        internal override void initChildItems()
        {
            PopMenu popMenu = Tag as PopMenu;
            if (popMenu == null || popMenu.PopMenuItems == null)
                return;
            // A placeholder stands in for the children only when the menu has entries. An empty
            // menu, or a node not loading lazily, is populated directly.
            if (LazyLoad && popMenu.PopMenuItems.Count > 0)
            {
                createPlaceholderItem();
            }
            else
            {
                populateMenuItems(popMenu, CUIFile, this, false);
            }
        }

        /// <summary>
        /// With reuseItem, the current children are indexed by Tag, Items is cleared, and nodes
        /// whose Tag matches a menu element are put back in the menu's order rather than rebuilt.
        /// Reused nodes keep their existing children.
        /// </summary>
        internal static void populateMenuItems(PopMenu popMenu, CustomizationSection custSection, CUITVItem parent, bool reuseItem)
        {
            if (popMenu == null)
                return;

            Hashtable hashtable = null;
            if (reuseItem)
            {
                hashtable = new Hashtable();
                foreach (CUITVItem item in parent.Items)
                {
                    // Only the first node per Tag is kept, since Hashtable.Add fails on a key
                    // already present.
                    if (false == hashtable.ContainsKey(item.Tag))
                    {
                        hashtable.Add(item.Tag, item);
                    }
                }
                parent.Items.Clear();
            }

            // Elements that are neither a PopMenuItem nor a PopMenuRef get no node.
            foreach (object menuElement in popMenu.PopMenuItems)
            {
                PopMenuItem menuItem = menuElement as PopMenuItem;
                PopMenuRef menuRef = menuElement as PopMenuRef;
                CUITVItem item = null;

                if (reuseItem && hashtable != null && hashtable.Contains(menuElement))
                {
                    item = hashtable[menuElement] as CUITVItem;
                }

                if (item == null)
                {
                    if (menuItem != null)
                    {
                        if (!menuItem.IsSeparator)
                        {
                            item = new MenuItemTVItem(menuItem, custSection);
                        }
                        else
                        {
                            item = new MenuItemSeparatorTVItem(menuItem, custSection);
                        }
                    }
                    else if (menuRef != null)
                    {
                        // A reference to a menu the section cannot find gets no node at all.
                        if (custSection.getPopMenu(menuRef.MenuReference) == null)
                        {
                            continue;
                        }
                        item = new SubMenuTVItem(menuRef, custSection);
                        // E.g. menu A refers to B and B refers to A. Under A's node, B's submenu
                        // node is built, and inside it a node for A is added but left empty,
                        // because A's node is found among its ancestors. This stops the recursion.
                        if (!IsCircularReference(item as SubMenuTVItem, parent))
                        {
                            item.initChildItems();
                        }
                    }
                }

                if (item != null)
                {
                    parent.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// 判断子菜单是否造成循环引用
        /// </summary>
        /// <param name="subMenuTVItem">子菜单</param>
        /// <param name="parentTVItem">子菜单的父节点</param>
        /// <returns>true表示造成循环引用</returns>
        internal static bool IsCircularReference(SubMenuTVItem subMenuTVItem, CUITVItem parentTVItem)
        {
            // The walk up stops with false at the root or at the first ancestor that is not a menu
            // node, such as the menus container.
            if (parentTVItem == null)
            {
                return false;
            }
            MenuTVItem menuTVItem = parentTVItem as MenuTVItem;
            if (menuTVItem == null)
            {
                return false;
            }
            // Both the ancestor's Tag and, for a submenu ancestor, its resolved PopMenu are
            // compared, so a plain menu node and a reference to the same menu both count.
            if (menuTVItem.Tag == subMenuTVItem.PopMenu || (menuTVItem as SubMenuTVItem)?.PopMenu == subMenuTVItem.PopMenu)
            {
                return true;
            }
            return IsCircularReference(subMenuTVItem, menuTVItem.Parent);
        }

        internal override CUITVItem OnCommandListDrop(
            CommandListItem commandListItem, 
            CUITVItem mouseOverTVItem, 
            MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction  )
        {
            // Over the middle of the menu the command goes to its end, over its top or bottom to its
            // start; one that a submenu passes up goes beside that submenu.
            return commandListDrop(CUIFile, Tag as PopMenu, this, commandListItem, overMode == MultiSelectTreeView.TVItemOverMode.Middle ? getLastItem(this) : mouseOverTVItem != this ? mouseOverTVItem : null, overMode, macroCloneAction);
        }

        internal static CUITVItem commandListDrop( 
            CustomizationSection custSection, 
            PopMenu popMenu, 
            CUITVItem parentItem, 
            CommandListItem commandListItem, 
            CUITVItem mouseOverTVItem, 
            MultiSelectTreeView.TVItemOverMode overMode,
            MacroCloneAction macroCloneAction  )
        {
            // Commands dragged from the toolbar control source are refused.
            if (commandListItem.Source == CommandList.ToolBarControl)
            {
                return null;
            }
            // The macro is copied or shared according to macroCloneAction; a null result cancels
            // the drop.
            MenuMacro menuMacro = cloneMenuMacro(custSection, commandListItem.MenuMacro, macroCloneAction);
            if (menuMacro == null)
            {
                return null;
            }
            // With no insertion item and no target node, the first child is used, so a drop on the
            // menu's own top or bottom puts the command at index 0. With no insertion item but a
            // target node, the index becomes the child count, i.e. the end.
            CUITVItem item = getInsertionItem(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);
            if (item == null && mouseOverTVItem == null)
            {
                item = parentItem.FirstItem;
            }
            int index = item != null ? item.Index : parentItem.Items.Count;
            // The new menu item is built with the neighbouring element and the same index used for
            // the node, so the tree and the menu list agree on its position.
            PopMenuItem popMenuItem = new PopMenuItem(menuMacro, menuMacro.macro.Name, item != null ? item.Tag as PopMenuItemBase : null, popMenu, index);
            CUITVItem newItem = new MenuItemTVItem(popMenuItem, custSection);
            parentItem.Items.Insert(index, newItem);
            return newItem;
        }

        /// <summary>
        /// Copies a dragged node into the menu of item, resolving a submenu reference to its menu
        /// first. The submenu check comes before the menu check because a submenu node is also a
        /// MenuTVItem; a separator node also matches menuItemSource as a MenuItemTVItem.
        /// </summary>
        internal static object menuClone(CUITVItem item, CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            CustomizationSection cuiFile = item.CUIFile;
            PopMenu popMenu = item.Tag as PopMenu;
            PopMenuRef popMenuRef = item.Tag as PopMenuRef;
            if (popMenuRef != null)
            {
                popMenu = item.CUIFile.getPopMenu(popMenuRef.MenuReference);
            }

            SubMenuTVItem subMenuItemSource = sourceItem as SubMenuTVItem;
            MenuItemTVItem menuItemSource = sourceItem as MenuItemTVItem;
            MenuItemSeparatorTVItem menuItemSeparatorSource = sourceItem as MenuItemSeparatorTVItem;
            MenuTVItem menuItemModelSource = sourceItem as MenuTVItem;

            // A drop on the menu node itself gives no neighbour tag.
            object tag = mouseOverTVItem != item ? getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top) : null;

            CustomizationElement copy = null;
            if (subMenuItemSource != null)
            {
                copy = popMenu.PopMenuItems.Clone(subMenuItemSource.Tag as PopMenuRef, tag as PopMenuItemBase);
            }
            else if (menuItemSource != null || menuItemSeparatorSource != null)
            {
                PopMenuItem menuItem = menuItemSource != null ? menuItemSource.Tag as PopMenuItem : menuItemSeparatorSource != null ? menuItemSeparatorSource.Tag as PopMenuItem : null;
                copy = popMenu.PopMenuItems.Clone(menuItem, tag as PopMenuItemBase);
            }
            else if (menuItemModelSource != null)
            {
                // A whole menu dropped into another is cloned into the group's PopMenus, loses its
                // aliases, and is linked in through a new PopMenuRef placed at the tag's index. A
                // non-top-level source also passes its name to the copy.
                PopMenu menuCopy = cuiFile.MenuGroup.PopMenus.Clone(menuItemModelSource.PopMenu, null, ref cAction);
                // rebuild structure as copy of a PopMenu the source name and aliases must be removed
                menuCopy.Aliases.Clear();
                int index = popMenu.PopMenuItems.IndexOf(tag as PopMenuItemBase);
                copy = new PopMenuRef(menuCopy, popMenu, index);
                if (!menuItemModelSource.PopMenu.TopLevelMenu)
                {
                    menuCopy.Name = menuItemModelSource.PopMenu.Name;
                }
                // The copy is handed to the source node's addToWorkspaces.
                menuItemModelSource.addToWorkspaces(menuCopy);
            }
            return copy;
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return menuClone(this, sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            // Only a target of exactly this node's type makes it a reorder among sibling menus,
            // handled by the parent. Any other target reorders entries inside this menu.
            if (mouseOverTVItem.GetType() == GetType())
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            PopMenu popMenu = Tag as PopMenu;
            return reOrderingItems(popMenu.PopMenuItems, draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0001", commandNewMenuItemSeparator);
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0020", commandNewMenu);
            addEditContextMenuItem(cm, "ID_MENU0021", commandNewSubMenu);
            addContextMenuRenameRemove(cm, commandRename, commandRemove, false, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        private void commandNewSubMenu(object sender, EventArgs e)
        {
            // New submenus and separators are positioned by the last child.
            addSubMenu(this, LastItem);
        }

        protected void commandNewMenuItemSeparator(object sender, EventArgs e)
        {
            addMenuItemSeparator(this, LastItem);
        }

        protected override bool brotherExist(string name)
        {
            // A name is taken only when a sibling menu has it, ignoring case, and that menu has a
            // PopAlias; a menu without one never blocks it. This menu itself is included in the
            // search.
            PopMenuCollection popMenus = Parent.Tag as PopMenuCollection;
            foreach (PopMenu popMenu in popMenus)
            {
                if (string.Compare(popMenu.Name, name, true, CultureInfo.InvariantCulture) == 0 && popMenu.PopAlias != null)
                {
                    return true;
                }
            }
            return false;
        }

        protected override string getName()
        {
            return PopMenu?.Name;
        }

        protected override void setNewName(string name)
        {
            // Only the menu's Name changes; no modified flag is set here.
            PopMenu popMenu = Tag as PopMenu;
            if (popMenu != null)
            {
                popMenu.Name = name;
            }
        }

        protected override bool OnRemoveElement()
        {
            // The menu is removed from the workspaces before it leaves the collection. Returns
            // false when the parent's collection does not hold it.
            PopMenuCollection popMenus = Parent.Tag as PopMenuCollection ;
            PopMenu popMenu = this.Tag as PopMenu ;
            if (popMenus != null 
                && popMenus.Contains( popMenu ) )
            {
                removeFromWorkspaces(popMenu) ;
                popMenus.Remove(popMenu);
                return true;
            }
            return false;
        }

        public void EnterCustomizeWorkspaceMode(Workspace ws)
        {
            // All children are parked, including a placeholder if the menu was never expanded.
            mHiddenItems.AddRange(Items);
            Items.Clear();
            PopMenu popMenu = Tag as PopMenu;
            CheckBoxChecked = false;
            // The node is checked when any workspace menu entry matches this file's group name and
            // this menu's ElementID and has a Display of 1.
            foreach (WorkspacePopMenu menu in ws.WorkspacePopMenus)
            {
                if (menu.MenuGroup == CUIFile.MenuGroupName 
                    && menu.PopMenuID == popMenu.ElementID
                    && menu.Display == 1)
                {
                    CheckBoxChecked = true;
                }
            }
        }

        public void ExitCustomizeWorkspaceMode()
        {
            // Items was emptied on entry, so appending the parked nodes restores the original
            // order.
            foreach (CUITVItem item in mHiddenItems)
            {
                Items.Add(item);
            }
            mHiddenItems.Clear();
        }
    }

}
