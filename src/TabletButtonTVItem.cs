namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A button of a tablet button group, the twin of MouseButtonTVItem.
    /// </summary>
    internal class TabletButtonTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Display number only, as for a mouse button.
        /// </summary>
        private int mIndex;

        internal TabletButtonTVItem(int index, ButtonItem buttonItem, CustomizationSection custSection)
            : base(custSection, buttonItem, TreeViewItemType.TabletButton, TreeViewItemIconType.Command, null, false)
        {
            mIndex = index;
            UpdateLabel();
        }

        /// <summary>
        /// The button number and the name of the command it runs, as a mouse button shows them.
        /// </summary>
        internal override void UpdateLabel()
        {
            ButtonItem buttonItem = (ButtonItem)Tag;
            MenuMacro menuMacro = buttonItem.BlankLine ? null : CUIFile.getMenuMacro(buttonItem.MacroID);
            string name = menuMacro?.macro.Name ?? LocalResources.GetString("IDS_NONE_PROPCMDNAME");
            Header = string.Format(LocalResources.GetString("IDS_BUTTON") + "{0}: {1}", mIndex, name);
        }
    }
}
