/*
 * Tree view node for the pop-up menus of a customization section, with one MenuTVItem child per
 * menu. It handles drops, pastes, reordering and the workspace-customization check boxes for those
 * menus. Children are deferred: while LazyLoad is set and menus exist, only a placeholder is made,
 * and EnterCustomizeWorkspaceMode loads the real children before walking them. Cloning turns any
 * menu-related item dropped here into a top-level menu of the section's MenuGroup and registers
 * that menu with the workspaces.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    public class MenusTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Null when Tag holds something other than a PopMenuCollection, in which case
        /// initChildItems adds nothing.
        /// </summary>
        internal PopMenuCollection PopMenus
        {
            get
            {
                return Tag as PopMenuCollection;
            }
        }

        public MenusTVItem(PopMenuCollection popMenus, CustomizationSection custSection) : 
                base(custSection, popMenus, TreeViewItemType.Menus, TreeViewItemIconType.Menus, "ID_INFO3540", true)
        {
            LazyLoad = true;
        }

        internal override void initChildItems()
        {
            if (PopMenus == null)
                return;

            // An empty collection skips the placeholder and falls through to a loop that adds
            // nothing.
            if (LazyLoad == true && PopMenus.Count > 0)
            {
                createPlaceholderItem();
                return;
            }

            foreach (PopMenu popMenu in PopMenus)
            {
                // Null entries and menus without a PopAlias get no tree node.
                if (popMenu == null || popMenu.PopAlias == null)
                    continue;
                MenuTVItem menuTVItem = new MenuTVItem(popMenu, CUIFile);
                // Each menu node builds its own children before it is attached here.
                menuTVItem.initChildItems();
                Items.Add(menuTVItem);
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            SubMenuTVItem sourceSubMenu = sourceItem as SubMenuTVItem;
            MenuItemTVItem sourceMenuItemTVItem = sourceItem as MenuItemTVItem;
            MenuItemSeparatorTVItem sourceMenuItemSeparator = sourceItem as MenuItemSeparatorTVItem;
            MenuTVItem sourceMenu = sourceItem as MenuTVItem;
            CustomizationElement returnItem = null;
            // Hovering over this container itself gives no target. Otherwise the target is the
            // hovered item's tag, and the insertion goes after it unless the pointer is on its top
            // edge.
            object targetItem = mouseOverTVItem == this ? null : CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top);

            if (sourceSubMenu != null)
            {
                PopMenu sourcePopMenu = sourceSubMenu.PopMenu;
                PopMenu newMenu = CUIFile.MenuGroup.PopMenus.Clone(sourcePopMenu, targetItem as PopMenu, ref cAction);
                if (newMenu != null)
                {
                    // A submenu promoted to a top-level menu has all its aliases replaced by a
                    // single fresh alias from NextAlias(false).
                    newMenu.Aliases.Clear();
                    newMenu.Aliases.Add(CUIFile.MenuGroup.PopMenus.NextAlias(false));
                }
                returnItem = newMenu;
                addToWorkspaces(returnItem);
            }
            else if (sourceMenuItemTVItem != null || sourceMenuItemSeparator != null)
            {
                PopMenuItem sourceItemBase = sourceMenuItemTVItem != null ? sourceMenuItemTVItem.Tag as PopMenuItem :
                                                sourceMenuItemSeparator != null ? sourceMenuItemSeparator.Tag as PopMenuItem : null;
                // A loose menu item or separator needs a menu to live in, so a new pop menu is
                // created and registered first. The return value is the cloned item, not that new
                // menu.
                PopMenu popMenu = CUIFile.CreatePopMenu(true);
                addToWorkspaces(popMenu);
                returnItem = popMenu.PopMenuItems.Clone(sourceItemBase, targetItem as PopMenuItemBase);
            }
            else if (sourceMenu != null)
            {
                returnItem = CUIFile.MenuGroup.PopMenus.Clone(sourceMenu.Tag as PopMenu, targetItem as PopMenu, ref cAction);
                addToWorkspaces(returnItem);
            }

            return returnItem;
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return reOrderingItems(PopMenus, draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(System.Windows.Controls.ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addEditContextMenuItem(cm, "ID_MENU0020", new System.Windows.RoutedEventHandler(commandNewMenu));
            addContextMenuItem(cm, "ID_CUI3173", new System.Windows.RoutedEventHandler(commandPaste), IsPasteAllowed() && this.IsEditEnable);
        }

        public void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            // Lazy children are loaded first so the loop below walks the real menu nodes.
            if (LazyLoad == true)
                loadSubTVItems();

            int checkedCount = 0;
            foreach (MenuTVItem menuTVItem in Items)
            {
                if (menuTVItem == null)
                    continue;

                menuTVItem.CheckBoxVisibility = System.Windows.Visibility.Visible;
                menuTVItem.EnterCustomizeWorkspaceMode(workspace);
                if (true == menuTVItem.CheckBoxChecked)
                    checkedCount++;
            }

            // The number of checked menus sets the container's own check box state.
            CUITVItem.changeParentCheckBoxState(this, checkedCount);
        }

        public void ExitCustomizeWorkspaceMode()
        {
            foreach (MenuTVItem menuTVItem in Items)
            {
                if (menuTVItem == null)
                    continue;
                menuTVItem.CheckBoxVisibility = System.Windows.Visibility.Collapsed;
                menuTVItem.ExitCustomizeWorkspaceMode();
            }
        }

        /// <summary>
        /// Menu items and separators can't be dropped on this node; menus and submenus are accepted
        /// as its children.
        /// </summary>
        static public DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[] { new DropPermissionInfo(typeof(MenuItemTVItem), AllowedDropLocation.NotAllowed),
                                                                                                                new DropPermissionInfo(typeof(MenuItemSeparatorTVItem), AllowedDropLocation.NotAllowed),
                                                                                                                new DropPermissionInfo(typeof(MenuTVItem), AllowedDropLocation.Child),
                                                                                                                new DropPermissionInfo(typeof(SubMenuTVItem), AllowedDropLocation.Child) };
    }
}
