using System;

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
