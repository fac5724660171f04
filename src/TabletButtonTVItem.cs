using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A button of a tablet button group, the twin of MouseButtonTVItem.
    /// </summary>
    internal class TabletButtonTVItem : CUIItemTVItem
    {
        internal TabletButtonTVItem(int index, ButtonItem buttonItem, CustomizationSection custSection)
            : base(custSection, buttonItem, TreeViewItemType.TabletButton, TreeViewItemIconType.Command, null, false)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }
    }
}
