using System;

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

        internal void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        internal void ExitCustomizeWorkspaceMode()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }
    }
}
