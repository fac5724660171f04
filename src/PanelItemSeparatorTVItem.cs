/*
 * Tree view leaf for a separator in a tool panel; its label is always "--", whatever the button's
 * name.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class PanelItemSeparatorTVItem : PanelItemTVItem
    {
        public PanelItemSeparatorTVItem(ToolbarButton toolbarButton, CustomizationSection custSection)
                : base(custSection, toolbarButton, TreeViewItemType.PanelItemSeparator, TreeViewItemIconType.Command, "--", false)
        {
        }

        internal override void UpdateLabel()
        {
            this.Header = "--";
        }
    }
}
