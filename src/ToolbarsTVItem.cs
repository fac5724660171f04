namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The Toolbars node of a file; its header is the text of ID_INFO3729.
    /// </summary>
    internal class ToolbarsTVItem : CUIContainerTVItem
    {
        internal ToolbarsTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// One node per toolbar, with its items.
        /// </summary>
        internal override void initChildItems()
        {
            foreach (Toolbar toolbar in (ToolbarCollection)Tag)
            {
                ToolbarTVItem item = new ToolbarTVItem(toolbar, CUIFile);
                Items.Add(item);
                item.initChildItems();
            }
        }

        /// <summary>
        /// Each toolbar gets its check box; this node's box follows them.
        /// </summary>
        internal void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            int checkedCount = 0;
            foreach (CUITVItem item in Items)
            {
                if (item.enterCustomizeWorkspace(workspace))
                {
                    checkedCount++;
                }
            }
            changeParentCheckBoxState(this, checkedCount);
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
