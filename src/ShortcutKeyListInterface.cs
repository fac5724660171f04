namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Fills the keyboard shortcut list.
    /// </summary>
    internal static class ShortcutKeyListInterface
    {
        /// <summary>
        /// Gives the list the shortcuts of every loaded file, its type filter set by the selected
        /// node (which may be null). Files come in load order, main file first, each with its
        /// shortcut keys then its temporary overrides, so a later file's keys win. The list
        /// follows later changes of the files' shortcuts.
        /// </summary>
        internal static void initKeyboardShorcuts(ShortcutKeyListControl shortcutKeyListControl, CUITVItem selectedTreeViewItem)
        {
            ShortcutKeyList items = new ShortcutKeyList();
            foreach (CustomizationSection section in MainWindow.GetCustomizationSections())
            {
                if (section == null)
                {
                    continue;
                }
                section.ShortcutKeyChanged -= shortcutKeyListControl.updateItem;
                section.ShortcutKeyChanged += shortcutKeyListControl.updateItem;
                foreach (MenuAccelerator accelerator in section.MenuGroup.Accelerators)
                {
                    items.Add(new ShortcutKeyListItem(section, accelerator.ElementID, accelerator, ShortcutKeyListControl.Type.Accelerator,
                        accelerator.ShortcutName(), accelerator.ShortcutKey() ?? string.Empty));
                }
                foreach (TemporaryOverride temporaryOverride in section.MenuGroup.TemporaryOverrides)
                {
                    items.Add(new ShortcutKeyListItem(section, temporaryOverride.ElementID, temporaryOverride, ShortcutKeyListControl.Type.TemporaryOverride,
                        temporaryOverride.ShortcutName(), temporaryOverride.ShortcutKey() ?? string.Empty));
                }
            }

            ShortcutKeyListControl.Type showType = ShortcutKeyListControl.Type.All;
            if (selectedTreeViewItem is ShortcutKeyTVItem)
            {
                showType = ShortcutKeyListControl.Type.Accelerator;
            }
            else if (selectedTreeViewItem is TemporaryOverrideTVItem)
            {
                showType = ShortcutKeyListControl.Type.TemporaryOverride;
            }
            shortcutKeyListControl.SetItems(items, showType);
        }
    }
}
