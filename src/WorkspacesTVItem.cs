namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The Workspaces node of a file; its children are the WorkspaceTVItem nodes.
    /// </summary>
    internal class WorkspacesTVItem : CUIContainerTVItem
    {
        internal WorkspacesTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// One node per workspace of the file, labelled with its name.
        /// </summary>
        internal override void initChildItems()
        {
            foreach (Workspace workspace in CUIFile.Workspaces)
            {
                Items.Add(new WorkspaceTVItem(CUIFile, workspace, TreeViewItemType.Workspace, TreeViewItemIconType.Workspace, workspace.Name, false));
            }
        }
    }
}
