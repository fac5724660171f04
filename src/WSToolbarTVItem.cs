namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar entry of a workspace in the workspace tree.
    /// </summary>
    internal class WSToolbarTVItem : WSElementTVItem
    {
        internal WSToolbarTVItem(CustomizationSection custSection, CustomizationElement entry, CustomizationElement toolbar, TreeViewItemType type, TreeViewItemIconType iconType)
            : base(custSection, entry, toolbar, type, iconType)
        {
        }

        /// <summary>
        /// The workspace's entry for the toolbar (its Tag).
        /// </summary>
        internal WorkspaceToolbar WorkspaceToolbar
        {
            get { return Tag as WorkspaceToolbar; }
        }
    }
}
