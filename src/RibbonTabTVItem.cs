namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon tab; its children refer to the tab's panels.
    /// </summary>
    internal class RibbonTabTVItem : RibbonItemTVItem
    {
        internal RibbonTabTVItem(RibbonTabSource tab, CustomizationSection custSection)
            : base(tab, custSection, TreeViewItemType.RibbonTab, TreeViewItemIconType.RibbonTab)
        {
        }
    }
}
