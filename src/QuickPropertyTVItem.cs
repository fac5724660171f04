using System;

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
        /// The object types of the node.
        /// </summary>
        internal ObjectTypeCollection ObjectTypes
        {
            get { throw new NotImplementedException("Quick properties and rollover tooltips"); }
        }
    }
}
