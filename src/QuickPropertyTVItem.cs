namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The quick properties node (ItemType QuickProperty) or the rollover tooltips node
    /// (ItemType RolloverTooltip) of a file.
    /// </summary>
    internal class QuickPropertyTVItem : CUIItemTVItem
    {
        internal QuickPropertyTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The object types of the node: the rollover tooltip list of its file's menu group for a
        /// RolloverTooltip node, the quick property list otherwise.
        /// </summary>
        internal ObjectTypeCollection ObjectTypes
        {
            get
            {
                MenuGroup menuGroup = CUIFile?.MenuGroup;
                return TreeViewItemType.RolloverTooltip == ItemType ? menuGroup?.RolloverTooltipObjectTypes : menuGroup?.QuickPropertiesObjectTypes;
            }
        }
    }
}
