namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon tab; its children refer to the tab's panels.
    /// </summary>
    internal class RibbonTabTVItem : CUIContainerTVItem
    {
        internal RibbonTabTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
