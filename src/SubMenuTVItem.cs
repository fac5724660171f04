using System;
using System.Collections;
using System.Linq;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A submenu: its Tag is the PopMenuRef, and it shows the menu the reference names.
    /// </summary>
    internal class SubMenuTVItem : MenuTVItem
    {
        internal SubMenuTVItem(PopMenuRef menuRef, CustomizationSection custSection)
            : base(custSection, menuRef, TreeViewItemType.SubMenu, TreeViewItemIconType.MenuOrSubMenu, null, false)
        {
            UpdateLabel();
        }

        /// <summary>
        /// The menu the PopMenuRef names, in this node's file.
        /// </summary>
        internal new PopMenu PopMenu
        {
            get { return CUIFile.getPopMenu(((PopMenuRef)Tag).MenuReference); }
        }

        internal override void UpdateLabel()
        {
            Header = Util.ReplaceNewLineWithSpace(PopMenu?.DisplayName);
        }

        /// <summary>
        /// The items of the referenced menu, built as a menu builds its own.
        /// </summary>
        internal override void initChildItems()
        {
            PopMenu popMenu = PopMenu;
            if (popMenu == null)
            {
                return;
            }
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
        /// A command dropped over the top or bottom of the submenu goes beside it, into the parent
        /// menu, and over its middle to the end of the referenced menu; one that a child passes up
        /// goes beside that child.
        /// </summary>
        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            if (mouseOverTVItem == this && MultiSelectTreeView.TVItemOverMode.Middle != overMode)
            {
                return parentHandleCommandListDrop(commandListItem, this, overMode, macroCloneAction);
            }
            return commandListDrop(CUIFile, PopMenu, this, commandListItem, mouseOverTVItem == this ? getLastItem(this) : mouseOverTVItem, overMode, macroCloneAction);
        }

        /// <summary>
        /// Items of the submenu are reordered in the referenced menu; anything else goes to the
        /// parent.
        /// </summary>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            if (!Items.Contains(mouseOverTVItem))
            {
                return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
            }
            return reOrderingItems(PopMenu.PopMenuItems, draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// Takes the reference out of the parent menu. The referenced menu goes too when it is no
        /// top-level menu and no other submenu shows it.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            PopMenu parentMenu = (Parent as SubMenuTVItem)?.PopMenu ?? Parent.Tag as PopMenu;
            PopMenu popMenu = PopMenu;
            if (parentMenu == null || !parentMenu.PopMenuItems.Remove((PopMenuRef)Tag))
            {
                return false;
            }
            PopMenuCollection popMenus = CUIFile.MenuGroup.PopMenus;
            if (popMenu != null && !popMenu.TopLevelMenu
                && !popMenus.Any(menu => menu.PopMenuItems.OfType<PopMenuRef>().Any(menuRef => menuRef.MenuReference == popMenu.ElementID)))
            {
                popMenus.Remove(popMenu);
            }
            return true;
        }

        protected override string getName()
        {
            return PopMenu?.Name;
        }

        /// <summary>
        /// True when another submenu of the parent menu shows a menu of that name (in any case).
        /// </summary>
        protected override bool brotherExist(string name)
        {
            return Parent.Items.OfType<SubMenuTVItem>().Any(item => item != this && string.Equals(item.PopMenu?.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Renames the referenced menu.
        /// </summary>
        protected override void setNewName(string name)
        {
            PopMenu popMenu = PopMenu;
            if (popMenu != null)
            {
                popMenu.Name = name;
            }
        }
    }
}
