namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A temporary override, labelled with its name.
    /// </summary>
    internal class TemporaryOverrideTVItem : CUIItemTVItem
    {
        internal TemporaryOverrideTVItem(TemporaryOverride temporaryOverride, CustomizationSection custSection)
            : base(custSection, temporaryOverride, TreeViewItemType.TemporaryOverride, TreeViewItemIconType.TemporaryOverride, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            Header = (Tag as TemporaryOverride)?.ShortcutName();
        }

        /// <summary>
        /// Removes the temporary override from its file and its row from the shortcut list.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            TemporaryOverride temporaryOverride = Tag as TemporaryOverride;
            if (temporaryOverride == null || !CUIFile.MenuGroup.TemporaryOverrides.Remove(temporaryOverride))
            {
                return false;
            }
            MainWindow.Instance?.ShortcutKeyListControl.removeItem(CUIFile, temporaryOverride.ElementID);
            return true;
        }
    }
}
