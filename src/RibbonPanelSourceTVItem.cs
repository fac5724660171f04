namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon panel (its Tag is the RibbonPanelSource) with its rows and items.
    /// </summary>
    internal class RibbonPanelSourceTVItem : RibbonItemTVItem
    {
        internal RibbonPanelSourceTVItem(RibbonPanelSource panel, CustomizationSection custSection)
            : base(panel, custSection, TreeViewItemType.RibbonPanelSource, TreeViewItemIconType.RibbonPanel)
        {
        }
    }
}
