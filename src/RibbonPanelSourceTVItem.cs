namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon panel (its Tag is the RibbonPanelSource) with its rows and items.
    /// </summary>
    internal class RibbonPanelSourceTVItem : CUIContainerTVItem
    {
        internal RibbonPanelSourceTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
