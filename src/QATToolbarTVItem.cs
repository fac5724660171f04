namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A quick access toolbar; its items get no panel preview.
    /// </summary>
    internal class QATToolbarTVItem : RibbonItemTVItem
    {
        internal QATToolbarTVItem(QuickAccessToolbar toolbar, CustomizationSection custSection)
            : base(toolbar, custSection, TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbar)
        {
        }
    }
}
