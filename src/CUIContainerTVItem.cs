namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Base of the nodes that hold child nodes (files, groups, menus, panels ...).
    /// </summary>
    public class CUIContainerTVItem : CUITVItem
    {
        protected CUIContainerTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
