namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The quick access toolbars node of a file.
    /// </summary>
    internal class QATToolbarsTVItem : CUIContainerTVItem
    {
        internal QATToolbarsTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// One node per quick access toolbar, with its items.
        /// </summary>
        internal override void initChildItems()
        {
            foreach (QuickAccessToolbar toolbar in (ModelCollection<QuickAccessToolbar>)Tag)
            {
                QATToolbarTVItem item = new QATToolbarTVItem(toolbar, CUIFile);
                Items.Add(item);
                item.initChildItems();
            }
        }

        /// <summary>
        /// Each quick access toolbar gets its check box; this node has none.
        /// </summary>
        internal void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            foreach (CUITVItem item in Items)
            {
                item.enterCustomizeWorkspace(workspace);
            }
        }

        internal void ExitCustomizeWorkspaceMode()
        {
            foreach (CUITVItem item in Items)
            {
                item.exitCustomizeWorkspace();
            }
        }
    }
}
