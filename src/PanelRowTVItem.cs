using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A row of a dashboard panel: its tool panel and the panel items in it.
    /// </summary>
    internal class PanelRowTVItem : CUIContainerTVItem
    {
        internal PanelRowTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// Handler of the "new row" entry: inserts a new row next to this one.
        /// </summary>
        internal void insertNewRow(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }
    }
}
