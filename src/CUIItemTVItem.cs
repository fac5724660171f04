namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Base of the leaf nodes (menu items, buttons, LISP files ...).
    /// </summary>
    internal class CUIItemTVItem : CUITVItem
    {
        protected CUIItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
