namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The node of the main file that holds its partial files.
    /// </summary>
    internal class PartialCUIFilesTVItem : CUIContainerTVItem
    {
        internal PartialCUIFilesTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
