namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A temporary override.
    /// </summary>
    internal class TemporaryOverrideTVItem : CUIItemTVItem
    {
        internal TemporaryOverrideTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }
    }
}
