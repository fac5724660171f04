using System;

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
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// The menu the PopMenuRef names, in this node's file.
        /// </summary>
        internal new PopMenu PopMenu
        {
            get { throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop"); }
        }
    }
}
