namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A tab's reference to a ribbon panel.
    /// </summary>
    internal class RibbonPanelSourceReferenceTVItem : CUIItemTVItem
    {
        internal RibbonPanelSourceReferenceTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
