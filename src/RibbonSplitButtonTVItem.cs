namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon split button and its buttons.
    /// </summary>
    internal class RibbonSplitButtonTVItem : CUIContainerTVItem
    {
        internal RibbonSplitButtonTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
