namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A quick access toolbar; its items get no panel preview.
    /// </summary>
    internal class QATToolbarTVItem : CUIContainerTVItem
    {
        internal QATToolbarTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
