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
    }
}
