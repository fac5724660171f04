namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon split button and its buttons.
    /// </summary>
    internal class RibbonSplitButtonTVItem : RibbonItemTVItem
    {
        internal RibbonSplitButtonTVItem(RibbonSplitButton splitButton, CustomizationSection custSection)
            : base(splitButton, custSection, TreeViewItemType.RibbonSplitButton, TreeViewItemIconType.RibbonSplitButton)
        {
        }
    }
}
