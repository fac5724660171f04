/*
 * Shows a tab's panel reference as a tree node labelled with the referenced panel's name, which is
 * looked up by panel id in the file's ribbon root.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A tab's reference to a ribbon panel, labelled with the panel's name.
    /// </summary>
    internal class RibbonPanelSourceReferenceTVItem : CUIItemTVItem
    {
        internal RibbonPanelSourceReferenceTVItem(RibbonPanelSourceReference panelReference, CustomizationSection custSection)
            : base(custSection, panelReference, TreeViewItemType.RibbonPanel, TreeViewItemIconType.RibbonPanel, null, false)
        {
            // The base is given no label, so the header is set only by this call.
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            string panelId = ((RibbonPanelSourceReference)Tag).PanelId;
            Header = Util.ReplaceNewLineWithSpace(CUIFile.MenuGroup.RibbonRoot.FindPanel(panelId)?.Name);
        }
    }
}
