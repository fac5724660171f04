namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The keyboard shortcuts node (its header is the text of ID_INFO3663), which shows the
    /// information pane; its children are the ShortcutKeyTVItem and TemporaryOverrideTVItem nodes.
    /// </summary>
    internal class KeyboardCommonTVItem : CUIContainerTVItem
    {
        internal KeyboardCommonTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// One node per shortcut key of the file, then one per temporary override.
        /// </summary>
        internal override void initChildItems()
        {
            MenuGroup menuGroup = CUIFile?.MenuGroup;
            if (menuGroup == null)
            {
                return;
            }
            foreach (MenuAccelerator accelerator in menuGroup.Accelerators)
            {
                Items.Add(new ShortcutKeyTVItem(accelerator, CUIFile));
            }
            foreach (TemporaryOverride temporaryOverride in menuGroup.TemporaryOverrides)
            {
                Items.Add(new TemporaryOverrideTVItem(temporaryOverride, CUIFile));
            }
        }
    }
}
