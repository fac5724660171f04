namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A shortcut key (accelerator), labelled with the name of the macro it runs.
    /// </summary>
    internal class ShortcutKeyTVItem : CUIItemTVItem
    {
        internal ShortcutKeyTVItem(MenuAccelerator accelerator, CustomizationSection custSection)
            : base(custSection, accelerator, TreeViewItemType.ShortcutKey, TreeViewItemIconType.ShortcutKey, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            Header = (Tag as MenuAccelerator)?.ShortcutName();
        }

        /// <summary>
        /// Removes the shortcut key from its file and its row from the shortcut list.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            MenuAccelerator accelerator = Tag as MenuAccelerator;
            if (accelerator == null || !CUIFile.MenuGroup.Accelerators.Remove(accelerator))
            {
                return false;
            }
            MainWindow.Instance?.ShortcutKeyListControl.removeItem(CUIFile, accelerator.ElementID);
            return true;
        }
    }
}
